/*
 * Recognizes a tap when the release lies inside a normalized screen region and has moved no more
 * than a threshold from where the press began. It then sends the configured message to the target.
 */
using UnityEngine;

public class BBTapRecognizer : BBGestureRecognizer {
	private Vector2 touchDownPosition;
	public Vector2 normalizedMinimum = Vector2.zero;
	public Vector2 normalizedMaximum = Vector2.one;
	public Vector2 tapMovementThreshold = new Vector2(10, 10);

	private void Awake() {
		var longerSide = (float)Screen.width;
		if (Screen.height > Screen.width) {
			longerSide = (float)Screen.height;
		}
		
		// As with the swipe thresholds, the movement tolerance doubles from 10 to 20 pixels per
		// axis when the longer side is over 1024.
		if (longerSide > 1024) {
			tapMovementThreshold = tapMovementThreshold * 2;
		}
	}


	protected override void OnPress(bool isPressed) {
		if (isPressed == false) {
			onTouchUp ();
		} else {
			onTouchDown ();
		}
	}

	private void onTouchUp() {
		Vector2 currentTouchPosition = UICamera.lastTouchPosition;

		// Example: on a 1024 by 768 screen with a minimum of (0.5, 0) and a maximum of (1, 1), a
		// release at x 400 is rejected because it is below 512.
		Vector2 maximumScreenPoint = new Vector2(Screen.width * normalizedMaximum.x, Screen.height * normalizedMaximum.y);
		Vector2 minimumScreenPoint = new Vector2(Screen.width * normalizedMinimum.x, Screen.height * normalizedMinimum.y);

		if (currentTouchPosition.x > maximumScreenPoint.x) return;
		if (currentTouchPosition.y > maximumScreenPoint.y) return;
		if (currentTouchPosition.x < minimumScreenPoint.x) return;
		if (currentTouchPosition.y < minimumScreenPoint.y) return;

		if (Mathf.Abs(currentTouchPosition.x - touchDownPosition.x) > tapMovementThreshold.x) return;
		if (Mathf.Abs(currentTouchPosition.y - touchDownPosition.y) > tapMovementThreshold.y) return;

		target.SendMessage(message, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	private void onTouchDown() {
		touchDownPosition = UICamera.lastTouchPosition;
	}
}
