using UnityEngine;

/// <summary>
/// The settings window: "BBCloseSettingsNotification" collapses its panel (BBUIPanelCrusher).
/// </summary>
public class BBSettingsWindow : MonoBehaviour {

	void Start () {
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");
	}

	public void BBCloseSettingsNotification () {
		GetComponent<BBUIPanelCrusher>().smashPanel();
	}
}
