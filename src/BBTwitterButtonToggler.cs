/*
 * Slides a tweet button into view when the last page of a section with a tweet is reached. It
 * moves back to its starting position when the page buttons are hidden, shown or toggled. It only
 * listens on iPhone, and isOutOfView tracks which position it was last sent to.
 */
using UnityEngine;

public class BBTwitterButtonToggler : MonoBehaviour {
	public Vector3 movementDistance = Vector3.zero;
	public float duration = 0.35f;
	Vector3 startingPosition;
	bool isOutOfView = true;

	void Start() {
		if (Application.platform != RuntimePlatform.IPhonePlayer) return;

		startingPosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(gameObject, "BBLastPageInSectionReached");
		BBNotificationServer.instance.addObserver(gameObject, "BBHidePageButtons");
		BBNotificationServer.instance.addObserver(gameObject, "BBShowPageButtons");
		BBNotificationServer.instance.addObserver(gameObject, "BBTogglePageButtons");
	}

	public void BBTogglePageButtons() { BBHidePageButtons(); }
	/// <summary>
	/// Show and toggle both take the hide path, so any of the three notifications slides the button
	/// out.
	/// </summary>
	public void BBShowPageButtons() { BBHidePageButtons(); }

	public void BBLastPageInSectionReached() {
		if (!BBGameController.instance.section.hasTweet) return;

		if (isOutOfView) {
			slideIn();
			isOutOfView = !isOutOfView;
		}
	}

	public void BBHidePageButtons() {
		if (isOutOfView) return;

		slideOut();
		isOutOfView = !isOutOfView;
	}

	public void slideOut() {
		transform.localPositionTo(duration, startingPosition);
	}

	public void slideIn() {
		if (Application.platform == RuntimePlatform.Android) return;

		var toPosition = startingPosition;
		toPosition += movementDistance;
		transform.localPositionTo(duration, toPosition);
	}
}
