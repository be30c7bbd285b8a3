/*
 * On touch release, picks a clip based on the story link type of the BBStoryLinkAction on the same
 * object, and hands that clip to the SoundFX object.
 */
using UnityEngine;

public class BBLinkButtonSoundAction : MonoBehaviour {

	public AudioClip linkSound;
	public AudioClip combatSound;
	public AudioClip skillSound;
	public AudioClip rollSound;
	public AudioClip tradeSound;

	void doTouchUp(){
		BBStoryLinkAction linkAction = (BBStoryLinkAction)this.gameObject.GetComponent(typeof(BBStoryLinkAction));
		// Without a link action on the object, no sound plays.
		if(linkAction == null){
			return;
		}

		if(linkAction.storyLink.type == BBLinkType.COMBAT){
			playSound(combatSound);
		}else if(linkAction.storyLink.type == BBLinkType.ROLL){
			playSound(rollSound);
		}else if(linkAction.storyLink.type == BBLinkType.SKILL){
			playSound(skillSound);
		}	else if(linkAction.storyLink.type == BBLinkType.STAT){
			playSound(rollSound);
		}else if(linkAction.storyLink.type == BBLinkType.TRADE){
			playSound(tradeSound);
		}else{
			playSound(linkSound);
		}
	}

	public void playSound(AudioClip clip){
		// The object is looked up by name on every play; if none is named SoundFX, the clip is
		// dropped.
		GameObject soundObject = GameObject.Find("SoundFX");
		if(soundObject != null){
			soundObject.SendMessage("playClip", clip, SendMessageOptions.DontRequireReceiver);
		}
	}

}
