/*
 * Starts or stops this object's own audio to follow BBSoundEffectsOn, which defaults to off,
 * rechecking on each settings notification.
 */
using UnityEngine;

public class BBStandaloneSound : MonoBehaviour {

	void Start () {
		BBNotificationServer.instance.addObserver(gameObject,"BBSoundSettingsChanged");
		BBSoundSettingsChanged();
	}
	
	public void BBSoundSettingsChanged()
	{
		if (PlayerPrefs.GetInt("BBSoundEffectsOn",0) == 0) {
			audio.Stop();
		} else {
			audio.Play ();
		}
	}
}
