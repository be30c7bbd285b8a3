/*
 * Prints the seconds since the level loaded once a second, forever, from a coroutine started in
 * Start.
 */
using UnityEngine;
using System.Collections;

public class BBStillAlive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		StartCoroutine( tickTock() );
	
	}
	
	IEnumerator tickTock() {
		
		while( true ){
			print( "tick tock " + Time.timeSinceLevelLoad );
			yield return new WaitForSeconds( 1 );
		}
	}
	
}
