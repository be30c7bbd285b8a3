/*
 * Waits for the BBShowInventory notification and opens the landscape or portrait inventory prefab
 * by screen shape, with a square screen counting as portrait. It then destroys itself, so it
 * handles one request.
 */
using UnityEngine;

public class BBInventoryCreator : MonoBehaviour {
	public GameObject landscapePrefab;
	public GameObject portraitPrefab;
	
	// Use this for initialization
	void Start () {
		BBNotificationServer.instance.addObserver(gameObject,"BBShowInventory");
	}
	
	void BBShowInventory() {
		if(BBGameScreen.Height() < BBGameScreen.Width()) {
			GameObject.Instantiate(landscapePrefab);
		} else {
			GameObject.Instantiate(portraitPrefab);
		}
		Destroy(gameObject);
	}
}
