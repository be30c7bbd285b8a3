/*
 * Slides a sheet between its starting local position and a shown position, tilting it by
 * skewAngle. The show and hide methods are private, so they are reached by name through messages.
 * After hiding, smash shrinks the sheet to near-zero scale.
 */
using UnityEngine;

public class BBCombatSheetSlider : MonoBehaviour {

	public GameObject controllerDelegate;
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.2f;
	public float skewAngle = 3f;
	public float slideOffset = 65f;
	public float showPositionX;
	private Vector3 showPosition = Vector3.zero;
	private Vector3 parkingPosition;

	void Start(){
		if(controllerDelegate == null){
			controllerDelegate = this.gameObject;
		}
		// Whatever local position the sheet has at start becomes the target that hideCombatSheet
		// returns it to.
		parkingPosition = this.transform.localPosition;
	}

	void showCombatSheet(){	
		// Undoes the near-zero scale that smash leaves after hiding, and cancels a smash still due.
		this.CancelInvoke("smash");
		this.transform.localScale = Vector3.one;
		Vector3 skewAngleVec = this.transform.localEulerAngles;
		skewAngleVec.z = skewAngle; 
		controllerDelegate.SendMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		// The target is rebuilt from zero on each show. For example, showPositionX 100 and
		// slideOffset 65 give a target of (100, -65, 0).
		showPosition = Vector3.zero;
		showPosition.x = showPositionX;
		showPosition.y -= slideOffset;
		this.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		this.transform.localPositionTo(slideInTime, showPosition);
		this.transform.localEularAnglesTo(slideInTime, skewAngleVec);
	}

	void hideCombatSheet(){
		Vector3 skewAngleVec = this.transform.localEulerAngles;
		skewAngleVec.z = 0; 
		this.transform.localPositionTo(slideOutTime, parkingPosition);
		this.transform.localEularAnglesTo(slideOutTime, skewAngleVec);
		// This fires when the slide-out time ends, so the shrink happens once the sheet has
		// reached its parking position. A show before then cancels it.
		this.Invoke("smash", slideOutTime);
	}

	void smash(){
		this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		this.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}

}
