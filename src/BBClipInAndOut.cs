/*
 * Slides the object from its parked local position to a shown one when triggered, holds it there,
 * then slides it back. OnClipTrigger starts moveIn and schedules moveOut by name, and both moves
 * pass a lerp callback to BBAnimationHelper.lerpMe.
 */
using UnityEngine;

public class BBClipInAndOut : BBClipEvent
{
    
    public Vector3 parkPosition;
    public Vector3 showPosition;
    public bool linearMove;
    public float moveInTime = 1;
    public float  waitTime = 1;
    public float  moveOutTime = 1;

    

    
	public void Start ()
    {
        transform.localPosition = parkPosition;
	}
	

	//Activates the anim on trigger;
    public override void OnClipTrigger()
    {
        moveIn();
        // Invoke finds the method by its name, so renaming moveOut breaks the return trip; with
        // the default times it starts 2 seconds after the trigger.
        Invoke("moveOut", (moveInTime + waitTime));

    }
    //clips into the scene;
    public void moveIn()
    {
        
        BBAnimationHelper.lerpMe(this, moveInTime, (float lerpValue) =>
        {
            if (linearMove)
            {
                transform.localPosition = Vector3.Lerp(parkPosition, showPosition, lerpValue);
            } else {
                // Without linearMove each callback lerps from wherever the object is now, so the
                // move covers a fraction of the remaining distance each step and slows as it nears
                // showPosition.
                transform.localPosition = Vector3.Lerp(transform.localPosition, showPosition, lerpValue);
            }
        });
    }

    //clips the object out of the scene;
    public void moveOut()
    {
        BBAnimationHelper.lerpMe(this, moveOutTime, (float lerpValue) =>
        {
            if (linearMove)
            {
                transform.localPosition = Vector3.Lerp(showPosition, parkPosition, lerpValue);
            } else {
                transform.localPosition = Vector3.Lerp(transform.localPosition, parkPosition, lerpValue);
            }
        });
    }
}
