/*
 * On click, plays clip through the SoundFX object, or, when no clip is set, posts
 * soundNotification instead.
 */
using UnityEngine;

public class BBPlaySoundAction : MonoBehaviour {
	
	public AudioClip clip;
	public string soundNotification = "BBPlayBoxCheck";
	
	void OnClick () {
		if(clip==null){
			BBNotificationServer.instance.postNotification(soundNotification);
			return;
		}
		GameObject soundObject = GameObject.Find("SoundFX");
		if(soundObject != null){
			soundObject.SendMessage("playClip", clip, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
