/*
 * Moves the object by movementVector while it is pressed, and back to where it started when
 * released or cancelled.
 */
using UnityEngine;

public class BBMoveOnPress : MonoBehaviour {
	
	public float movementTime = 0.35f;
	public Vector3 movementVector;
	private Vector3 startPosition;
	private Vector3 endPosition;

	void Start(){
		startPosition = this.transform.localPosition;
		// Both ends are fixed at start, so later changes to movementVector have no effect.
		endPosition = startPosition + movementVector;
	}
	
	void doTouchDown () {
		this.transform.localPositionTo(movementTime, endPosition);		
	}
	
	void doTouchUp () {
		this.transform.localPositionTo(movementTime, startPosition);
	}

	void doTouchCancel () {
		doTouchUp();
	}
}
