/*
 * Plays a thunder sound at random intervals and flickers an image effect in a three-flash pattern
 * timed in frames, all from one endless coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class BBLightningEffect : MonoBehaviour {
	
	public ImageEffectBase effect;
	public AudioSource thunder;
	
	// Use this for initialization
	void Start () {
		
		StartCoroutine("boomCrash");
		
	}
	
	IEnumerator boomCrash(){
		
		while(true){
			
			// Waits 0.75 to 13.75 seconds, since Random.value lies between 0 and 1; the pitch
			// below then ranges from 0.5 to 1.5.
			yield return new WaitForSeconds(0.75f + Random.value * 13);
			thunder.pitch = 0.5f + Random.value;
			thunder.Play();
			effect.enabled = true;
			
			yield return null;
			
			effect.enabled = false;
			
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			
			effect.enabled = true;
			
			yield return null;
			
			effect.enabled = false;
			
			yield return new WaitForSeconds(Random.value * 0.2f);
			
			effect.enabled = true;
			
			yield return null;
			
			effect.enabled = false;
			
		}
		
			
		
		
	}
	
}
