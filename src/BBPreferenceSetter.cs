/*
 * Writes one string preference to PlayerPrefs in Awake, before the scene's Start methods run.
 */
using UnityEngine;

public class BBPreferenceSetter : MonoBehaviour {

	public string preferenceKey;
	public string preferenceValue;

	// Use this for initialization
	void Awake () {
	
		Debug.Log( "SET PREF: " + preferenceKey + ":" + preferenceValue );
		PlayerPrefs.SetString( preferenceKey, preferenceValue );
		
	}
	
}
