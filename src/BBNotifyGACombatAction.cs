/*
 * Tells the combat controller its options have closed, delay seconds after the click, and does
 * nothing if no controller is set.
 */
using UnityEngine;

public class BBNotifyGACombatAction : MonoBehaviour {
	public GACombatController combatController;
	public float delay = 0.35f;
	
	private void OnClick() {
		Invoke("notifyController", delay);
	}

	public void notifyController() {
		if (combatController == null) {
			return;
		}
		combatController.combatOptionsDidClose();
	}
}
