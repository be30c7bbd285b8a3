/*
 * An eased clip that rotates objectToTransform through four Euler angle keys: startRotation to
 * easeInRotation over the ease-in, easeInRotation to easeOutRotation over the middle,
 * easeOutRotation to endRotation over the ease-out. It replaces the base setClipTime, so it never
 * calls finishClip or marks itself triggered, and the controller keeps calling it; outside its
 * span it simply returns.
 */
using UnityEngine;

public class BBTimelineRotate : BBTimelineEaseClip
{
    public Vector3 startRotation;
    public Vector3 easeInRotation;
    public Vector3 easeOutRotation;
    public Vector3 endRotation;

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
            // Past the end the rotation stays wherever the last update left it.
            return;
        }

        if (time < triggerTime)
        {
            return;
        }

        // Activated on entering the span and not deactivated when leaving it.
        objectToTransform.SetActive(true);

        // Length of the middle span alone.
        float newDuration = duration - easeIn - easeOut;

        // Progress runs over the middle span only: duration 10, easeIn 2, easeOut 3 and localTime
        // 4 give (4 − 2) / 5 = 0.4, and it clamps to 0 during the ease-in.
        clipLerp(Mathf.InverseLerp(0, newDuration, localTime - easeIn));

        // During the ease-in, easeInLerp overwrites the rotation clipLerp just set.
        if (localTime < easeIn)
        {
            float easeDelta = Mathf.InverseLerp(0, easeIn, localTime);
            easeInLerp(easeDelta);
            return;
        }

        // In the middle span the clipLerp rotation stands.
        if (localTime <= (duration - easeOut))
        {
            return;
        }

        float endTime = duration - localTime;

        if (endTime >= 0)
        {
            // With duration 10, easeOut 3 and localTime 8.5, endTime is 1.5 and ease-out progress
            // is 0.5.
            float easeDelta = Mathf.InverseLerp(easeOut, 0, endTime);
            easeOutLerp(easeDelta);
        }
    }
    
    override public void clipLerp(float lerpValue)
    {
        objectToTransform.transform.localEulerAngles =  Vector3.Lerp(easeInRotation, easeOutRotation, lerpValue);
    }

    override public void easeInLerp(float lerpValue)
    {
        objectToTransform.transform.localEulerAngles = Vector3.Lerp(startRotation, easeInRotation, lerpValue);
    }

    override public void easeOutLerp(float lerpValue)
    {
        objectToTransform.transform.localEulerAngles = Vector3.Lerp(easeOutRotation, endRotation, lerpValue);
    }

}
