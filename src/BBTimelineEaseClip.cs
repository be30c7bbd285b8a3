/*
 * A timeline event with an ease-in span at its start and an ease-out span at its end. setClipTime
 * turns the timeline time into a local time, calls clipLerp with progress over the whole duration,
 * then calls easeInLerp, middleClip or easeOutLerp depending on which span that time falls in;
 * subclasses override these hooks. By default clipLerp forwards to a BBClipEffect on the same
 * object.
 */
using UnityEngine;

public class BBTimelineEaseClip : BBTimelineEvent
{
    public float easeIn;
    public float easeOut;

    BBClipEffect effect;
    
	void Start () 
    {
        // Clips at or left of local x 0 get no effect, so the default clipLerp does nothing for
        // them.
        if (transform.localPosition.x <= 0)
        {
            return;
        }
        effect = GetComponent<BBClipEffect>();
	}


    virtual protected Color clipColor()
    {
        return Color.blue;
    }

    virtual protected Color easeColor()
    {
        return Color.magenta;
    }
    

    void OnDrawGizmos()
    {
        Vector3 t = transform.position;
        // Middle box width is what is left once both eases are removed.
        float d = duration - easeOut - easeIn;
        Gizmos.color = clipColor();
        t.x = transform.position.x + easeIn + d / 2;
        Gizmos.DrawWireCube(t, new Vector3(d,1,1));

        Gizmos.color = easeColor();
        d = easeIn;
        t.x = transform.position.x + easeIn/2;
        Gizmos.DrawWireCube(t, new Vector3(easeIn,1,1));
        d = duration - easeOut;
        t.x = transform.position.x + d + easeOut/2;
        Gizmos.DrawWireCube(t, new Vector3(easeOut,1,1));
    }

    public override void setClipTime(float time)
    {
        float localTime = time - triggerTime;

        // Past the end, both clipLerp and easeOutLerp get their final value of 1 and finishClip
        // marks the clip triggered.
        if (localTime > duration)
        {
            clipLerp(1.0f);
            easeOutLerp(1.0f);
            finishClip();
            return;
        }

        // InverseLerp clamps to 0 to 1, so progress holds at 0 before the start.
        clipLerp(Mathf.InverseLerp(0, duration, localTime));
        
        if (localTime < easeIn)
        {
            float easeDelta = Mathf.InverseLerp(0, easeIn, localTime);
            easeInLerp(easeDelta);
            return;
        }

        if (localTime <= (duration - easeOut))
        {
            middleClip();
            return;
        }
        
        // With duration 10, easeOut 2 and localTime 9, endTime is 1 and ease-out progress is 0.5.
        float endTime = duration - localTime;
        
        if (endTime >= 0)
        {
            float easeDelta = Mathf.InverseLerp(easeOut, 0, endTime);
            easeOutLerp(easeDelta);
        }
    }

    virtual public void middleClip()
    {
        
    }

    virtual public void easeInLerp(float lerpValue)
    {

    }
    
    virtual public void clipLerp(float lerpValue)
    {
        if (effect != null)
        {
            effect.clipLerp(lerpValue);
        }
    }

    virtual public void easeOutLerp(float lerpValue)
    {

    }

    public override void finishClip()
    {
        base.finishClip();
    }

}
