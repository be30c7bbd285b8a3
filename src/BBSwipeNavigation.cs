/*
 * Maps gesture messages to page notifications. Vertical swipes and a center tap toggle the page
 * buttons, a left swipe or right tap flips forward, and a right swipe or left tap flips backward.
 */
using UnityEngine;

public class BBSwipeNavigation : MonoBehaviour {
	/// <summary>
	/// When false, every gesture here is ignored and nothing is posted.
	/// </summary>
	public bool navigationEnabled = true;

	private void swipeDown() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	private void swipeUp() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	private void tapCenter() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	private void swipeLeft() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	
	private void tapRight() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	
	private void tapLeft() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
	
	private void swipeRight() {
		if (!navigationEnabled) return;
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
}
