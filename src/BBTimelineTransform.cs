/*
 * An eased clip that moves objectToTransform through four local position keys: startPosition to
 * easeInPosition over the ease-in, then to easeOutPosition over the middle, then to endPosition
 * over the ease-out. The object is active only while the timeline time lies inside the clip's
 * span. It replaces the base setClipTime, so it never calls finishClip or marks itself triggered,
 * and the controller keeps calling it every frame.
 */
using UnityEngine;

public class BBTimelineTransform : BBTimelineEaseClip
{
    public Vector3 startPosition;
    public Vector3 easeInPosition;
    public Vector3 easeOutPosition;
    public Vector3 endPosition;

    public GameObject objectToTransform;
    
	void Start () 
    {
	
	}
	
    override protected Color clipColor()
    {
        return Color.red;
    }

    override protected Color easeColor()
    {
        return Color.cyan;
    }

    override public void setClipTime(float time)
    {
        if (objectToTransform == null)
        {
            return;
        }

        float localTime = time - triggerTime;

        if (localTime > duration)
        {
            // Past the end the object is hidden instead of being left at endPosition.
            objectToTransform.SetActive(false);
            return;
        }

        if (time < triggerTime)
        {
            // Before the start it stays hidden, which also covers editor previews at earlier
            // times.
            objectToTransform.SetActive(false);
            return;
        }

        objectToTransform.SetActive(true);

        // Length of the middle span alone.
        float newDuration = duration - easeIn - easeOut;

        // Progress runs over the middle span only: duration 6, easeIn 1, easeOut 1 and localTime 3
        // give (3 − 1) / 4 = 0.5, and it clamps to 0 during the ease-in.
        clipLerp(Mathf.InverseLerp(0, newDuration, localTime - easeIn));
        
        if (localTime < easeIn)
        {
            // During the ease-in, easeInLerp overwrites the position clipLerp just set.
            float easeDelta = Mathf.InverseLerp(0, easeIn, localTime);
            easeInLerp(easeDelta);
            return;
        }

        // In the middle span the clipLerp position stands.
        if (localTime <= (duration - easeOut))
        {
            return;
        }

        float endTime = duration - localTime;
        
        if (endTime >= 0)
        {
            // With duration 6, easeOut 1 and localTime 5.5, endTime is 0.5 and ease-out progress
            // is 0.5.
            float easeDelta = Mathf.InverseLerp(easeOut, 0, endTime);
            easeOutLerp(easeDelta);
        }
    }
    
    override public void clipLerp(float lerpValue)
    {
        objectToTransform.transform.localPosition =  Vector3.Lerp(easeInPosition, easeOutPosition, lerpValue);
    }

    override public void easeInLerp(float lerpValue)
    {
        objectToTransform.transform.localPosition = Vector3.Lerp(startPosition, easeInPosition, lerpValue);
    }

    override public void easeOutLerp(float lerpValue)
    {
        objectToTransform.transform.localPosition = Vector3.Lerp(easeOutPosition, endPosition, lerpValue);
    }

}
