/*
 * Triggers the game controller's autosave when the touch is released.
 */
using UnityEngine;

public class BBSaveGameAction : MonoBehaviour {

	void doTouchUp () {
		BBGameController.instance.autoSave();
	}

}
