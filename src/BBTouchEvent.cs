/*
 * Holds the state of one touch or pointer: its id, index, phase, touched object, and current and
 * previous screen positions. Each update moves the current position into the previous one before
 * storing the new position, so screenPositionDelta and worldPositionDeltaInCamera give the
 * movement since the last update.
 */
using UnityEngine;

public class BBTouchEvent
{
    public Vector2 screenPosition;
    public Vector2 screenPositionDelta;
    public int touchID;
    public int touchIndex;
    public GameObject touchedObject;
    public TouchPhase phase;
    public Vector2 lastScreenPosition;

	public BBTouchEvent() {}
    public BBTouchEvent(int id, Vector2 pos, GameObject target, TouchPhase thePhase, int index)
    {
        touchID = id;
        screenPosition = pos;
        lastScreenPosition = pos;
		// No movement yet, so the previous position equals the current one and the delta is zero.
		screenPositionDelta = Vector3.zero;
        touchedObject = target;
        phase = thePhase;
        touchIndex = index;
		
    }

    public BBTouchEvent(Touch aTouch, GameObject target, int index)
    {
        touchID = aTouch.fingerId;
        screenPosition = aTouch.position;
        touchedObject = target;
        phase = aTouch.phase;
        lastScreenPosition = screenPosition;
        screenPositionDelta = Vector3.zero;
        touchIndex = index;
    }

    //These are the "Stateful" parts of this class..
    public Vector3 worldPositionDeltaInCamera(Camera cam)
    {
        // Both screen positions go through the same camera and are subtracted, giving the
        // world-space movement since the last update.
        Vector3 newTouchPos = cam.ScreenToWorldPoint(screenPosition);
        Vector3 lastTouchPos = cam.ScreenToWorldPoint(lastScreenPosition);

        return newTouchPos - lastTouchPos;
    }

    public void updateWithTouch(Touch aTouch)
    {
        phase = aTouch.phase;
        // Phase is updated first, then the position shift also updates the delta.
        updateWithPosition(aTouch.position);
    }

    public void updateWithPosition(Vector2 pos)
    {
        lastScreenPosition = screenPosition;
        screenPosition = pos;
        // Moving from (100, 200) to (110, 190) gives a delta of (10, −10).
        screenPositionDelta = screenPosition - lastScreenPosition;
    }
}
