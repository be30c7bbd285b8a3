using UnityEngine;

/// <summary>
/// Settings checkbox: stores prefKey as 1 or 0 and posts notification, when set, on each change.
/// defaultValue is the value the key's readers assume when it was never stored.
/// </summary>
public class BBSettingsToggle : MonoBehaviour {

	public string prefKey;
	public int defaultValue;
	public string notification;

	bool didStart;

	public void Start() {
		BBNotificationServer.instance.registerForLateLoad( gameObject );
	}

	public void lateLoad() {
		GetComponent<UICheckbox>().isChecked = PlayerPrefs.GetInt( prefKey , defaultValue ) == 1;
		// Until set, OnActivate ignores toggles, so restoring the stored state stores nothing.
		didStart = true;
	}

	void OnActivate( bool isChecked ) {
		if( !didStart )
			return;
		PlayerPrefs.SetInt( prefKey , isChecked ? 1 : 0 );
		if( notification != null && notification.Length > 0 )
			BBNotificationServer.instance.postNotification( notification );
	}
}
