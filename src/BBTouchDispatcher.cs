using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's touch input: a touch that begins over a collider is followed as a BBTouchEvent, and that
/// object gets doTouchDown when it begins and doTouchCancel when it is cancelled or ends off it. A
/// release on the object is BBStandaloneButton's doTouchUp.
/// </summary>
public class BBTouchDispatcher : MonoBehaviour {

	public Camera raycastCamera;
	public LayerMask cullingMask;
	private RaycastHit hit = new RaycastHit();
	private Dictionary<int, BBTouchEvent> touchEvents = new Dictionary<int, BBTouchEvent>();

	void Update () {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			BBTouchEvent touchEvent;
			if (touch.phase == TouchPhase.Began) {
				GameObject touched = objectAt(touch.position);
				if (touched == null) {continue;}
				touchEvents[touch.fingerId] = new BBTouchEvent(touch, touched, i);
				touched.SendMessage("doTouchDown", SendMessageOptions.DontRequireReceiver);
				continue;
			}
			if (!touchEvents.TryGetValue(touch.fingerId, out touchEvent)) {continue;}
			touchEvent.touchIndex = i;
			touchEvent.updateWithTouch(touch);
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {continue;}
			touchEvents.Remove(touch.fingerId);
			if (touch.phase == TouchPhase.Canceled || objectAt(touch.position) != touchEvent.touchedObject) {
				touchEvent.touchedObject.SendMessage("doTouchCancel", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	GameObject objectAt(Vector2 position) {
		if (Physics.Raycast(raycastCamera.ScreenPointToRay(position), out hit, float.PositiveInfinity, cullingMask.value)) {
			return hit.transform.gameObject;
		}
		return null;
	}
}
