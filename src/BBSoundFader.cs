using UnityEngine;
using System.Collections;

//attach this to a gameObject with an audio source attached
//this object provides a effect for music that starts and stops
//with a fade.. It will be controlled via notications
//by the BBSoundFX object


public class BBSoundFader : MonoBehaviour {
	
	/// <summary>
	/// fadeIn restarts the clip at near-silence and ramps to playVolume over fadeTime seconds;
	/// fadeOut ramps to 0 and then stops.
	/// </summary>
	public float fadeTime = 0.75f;
	public float playVolume = 0.65f;

	public void fadeIn()
	{
		StopAllCoroutines();
		audio.volume = 0.001f;
		audio.Play();
		StartCoroutine(crossfade(playVolume));
	}
	
	public void fadeOut()
	{
		StartCoroutine(crossfade(0f));
	}

	/// <summary>
	/// Only lowers volume and never stops the source, so a later fadeIn restarts playback.
	/// </summary>
	public void fadeToZero(float time)
	{
		float startVolume = audio.volume;
		BBAnimationHelper.lerpMe(time, delegate(float lerpValue) {
			audio.volume = Mathf.Lerp(startVolume,0f,lerpValue);
		});

	}

	IEnumerator crossfade(float finalVolume)
	{
		float fStartTime = Time.time;
		float fLerpLength = fadeTime; //how many seconds to fade for

		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		float startVolume = audio.volume;
		// Steps every 0.05 s; fCurrLerp can pass 1, which Lerp clamps, e.g. 0.75 s takes about 16
		// steps.
		while ( fCurrLerp <= 1.0f ) {
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			audio.volume = Mathf.Lerp(startVolume,finalVolume,fCurrLerp);
			 yield return new WaitForSeconds(0.05f);
		}
		// A fadeIn cancels a fade still running, so this never stops a source it has just started.
		if (finalVolume == 0.0f) {
			audio.Stop();
		}
	}
}
