using UnityEngine;

/// <summary>
/// Per-button sound: mutes this button's AudioSource when effects are off and restores the volume
/// the source had at Start.
/// </summary>
public class BBSoundEffect : MonoBehaviour {

	//For UI Button Sounds... an audio source is component of buttons

	float startVolume = 0.0f;

	// Use this for initialization
	void Start () {
		startVolume = audio.volume;
		BBNotificationServer.instance.addObserver(gameObject,"BBSoundSettingsChanged");
		BBSoundSettingsChanged();
	}
	
	void BBSoundSettingsChanged()
	{
		// Effects default to off when the pref has never been set.
		if (PlayerPrefs.GetInt("BBSoundEffectsOn",0) == 0) {
			audio.volume = 0.0f;
		} else {
			audio.volume = startVolume;
		}
	}
}
