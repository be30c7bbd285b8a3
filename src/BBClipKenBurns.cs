/*
 * When triggered, shifts the object by movement and scales it to endScale over rotationTime, both
 * measured from the position and scale it had at the trigger.
 */
using UnityEngine;

public class BBClipKenBurns : BBClipEvent
{
    public Vector3 movement;
    public Vector3 endScale;
    public float rotationTime = 1;

    public override void OnClipTrigger()
    {
        // Captured once so every callback lerps between fixed endpoints instead of compounding.
        Vector3 startPos = transform.localPosition;
        Vector3 startScale = transform.localScale;

        BBAnimationHelper.lerpMe(this, rotationTime, (float lerpValue) =>
        {
            transform.localPosition = Vector3.Lerp(startPos,startPos+movement,lerpValue);
            transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);
        });
    }
    
}
