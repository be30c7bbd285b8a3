/*
 * When triggered, rotates the object from its current local Euler angles to endRotation over
 * rotationTime.
 */
using UnityEngine;

public class BBClipRotation : BBClipEvent 
{
    
    public Vector3 endRotation;
    public float rotationTime = 1;
    
	//Activates the anim on trigger;
    public override void OnClipTrigger()
    {
        Debug.Log("ON CLIP TRIGGER ROTATE");
        Vector3 startRot = transform.localEulerAngles;

        BBAnimationHelper.lerpMe(this, rotationTime, (float lerpValue) =>
        {
            transform.localEulerAngles = Vector3.Lerp(startRot,endRotation,lerpValue);
            // Tells other components on this object after each step that it changed; having no
            // receiver is allowed.
            SendMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            
        });
    }
}
