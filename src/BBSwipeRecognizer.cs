/*
 * Detects a single swipe in one configured direction by summing drag deltas from the press. It
 * fires once per press, when the movement passes the trigger distance while staying within the
 * off-axis limit.
 */
using UnityEngine;

public class BBSwipeRecognizer : BBGestureRecognizer {
	
	public float triggerDistance = 20;
	public SwipeDirection detectionDirection;
	public float offAxisThreshold = 50;
	private Vector2 swipeDistance;
	public bool didTrigger;

	private void Awake() {
		var longerSide = (float)Screen.width;
		if (Screen.height > Screen.width)
			longerSide = (float)Screen.height;

		// Both thresholds double on screens whose longer side exceeds 1024 pixels, so 20 and 50
		// become 40 and 100.
		if (longerSide > 1024) {
			triggerDistance = triggerDistance * 2;
			offAxisThreshold = offAxisThreshold * 2;
		}
	}

	protected override void OnPress(bool isPressed) {
		if (isPressed) {
			didTrigger = false;
			swipeDistance = Vector2.zero;
		}
	}
	
	protected override void OnDrag(Vector2 delta) {
		if (didTrigger) return;
		swipeDistance += delta;
		// Example for a right swipe with the default thresholds: drags of (15, 3) and (10, -2) sum
		// to (25, 1), which is past 20 on x and under 50 on y, so it fires. Later drags are
		// ignored until the next press.
		if (detectionDirection == SwipeDirection.SwipeUp && swipeDistance.y > triggerDistance && Mathf.Abs(swipeDistance.x) < offAxisThreshold) {
			notifyTarget();
			didTrigger = true;
		}
		if (detectionDirection == SwipeDirection.SwipeDown && swipeDistance.y < -triggerDistance && Mathf.Abs(swipeDistance.x) < offAxisThreshold) {
			notifyTarget();
			didTrigger = true;
		}
		if (detectionDirection == SwipeDirection.SwipeLeft && swipeDistance.x < -triggerDistance && Mathf.Abs(swipeDistance.y) < offAxisThreshold) {
			notifyTarget();
			didTrigger = true;
		}
		if (detectionDirection == SwipeDirection.SwipeRight && swipeDistance.x > triggerDistance && Mathf.Abs(swipeDistance.y) < offAxisThreshold) {
			notifyTarget();
			didTrigger = true;
		}
	}
}
