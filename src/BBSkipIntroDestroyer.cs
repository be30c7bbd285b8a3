using UnityEngine;

/// <summary>
/// Removes this object when the BBSkipIntro pref is 1.
/// </summary>
public class BBSkipIntroDestroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("BBSkipIntro", 0) == 1){
			Destroy(gameObject);
		}
	}
}
