/*
 * When triggered, moves the object from its current local position to targetPoint, with both the
 * target and the duration optionally jittered by random amounts.
 */
using UnityEngine;

public class BBClipMoveTowardsPoint : BBClipEvent 
{
    
    public Vector3 targetPoint = Vector3.zero;
    public float moveTime = 10;

    public float randomTargetAdjust = 0;
    public float randomTimeAdjust = 0;
    
	
    //Activates the anim on trigger;
    public override void OnClipTrigger()
    {
        Vector3 startPos = transform.localPosition;
        Vector3 endPos = targetPoint;

        // Only x and y are jittered, by a point inside a circle of radius randomTargetAdjust; z
        // stays at targetPoint.z.
        Vector2 targetAdjust = Random.insideUnitCircle * randomTargetAdjust;
        endPos.x += targetAdjust.x;
        endPos.y += targetAdjust.y;
        // Duration varies by up to randomTimeAdjust either way, so moveTime 10 with adjust 2 gives
        // 8 to 12 seconds.
        float timeAdjust = Random.Range(randomTimeAdjust * -1, randomTimeAdjust);

        BBAnimationHelper.lerpMe(this, moveTime + timeAdjust, (float lerpValue) =>
        {
            transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
        });
    }
}
