using UnityEngine;

/// <summary>
/// Removes this object unless cheats are on in config.
/// </summary>
public class BBTesterCheat : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		if( BBConfigManager.instance.cheatsOn ){
			return;
		}
		
		Destroy(gameObject);
		
	}
	
}
