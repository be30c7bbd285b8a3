/*
 * A timeline event that keeps objectsToActivate active while the clock lies inside its span and
 * inactive outside it. The controller feeds the timeline time to setClipTime; once the time passes
 * the end, the clip switches its objects off, marks itself triggered and is skipped from then on.
 */
using UnityEngine;

public class BBTimelineClip : BBTimelineEvent
{
    public GameObject[] objectsToActivate;
    
	void Start () 
    {
        // Clips placed at or left of local x 0 leave their objects as they are at start.
        if (transform.localPosition.x <= 0)
        {
            return;
        }
        
        foreach (GameObject t in objectsToActivate)
        {
            t.SetActive(false);
        }
	}

    void OnDrawGizmos()
    {
        // Draws the span from the clip's x to x plus duration as a blue box.
        Gizmos.color = Color.blue;
        Vector3 t = transform.position;
        float d = duration;
        t.x += d / 2;
        Gizmos.DrawWireCube(t, new Vector3(d,1,1));
    }

    public override void setClipTime(float time)
    {
        // Once the end has passed, the base call reaches the finishClip override, which marks the
        // clip triggered and switches the objects off, so the check below then returns.
        base.setClipTime(time);

        if (hasTriggered)
        {
            return;
        }

        if (time > triggerTime + duration)
        {
            hasTriggered = true;
        }

        // Negative time is the preroll, and the objects are kept off during it.
        if (time < 0)
        {
            endClip();
        }
        
        float localTime = time - triggerTime;

        // With triggerTime 5 and duration 2, times from 5 to just under 7 activate the objects.
        if (localTime < duration && localTime >= 0)
        {
            startClip();
        }
    }

    public override void finishClip()
    {
        if (hasTriggered)
        {
            return;
        }
        // Set before the base call so a repeated finishClip returns early instead of running
        // endClip again.
        hasTriggered = true;
        base.finishClip();
        endClip();
    }

	public virtual void startClip()
	{
        foreach (GameObject g in objectsToActivate)
        {
            g.SetActive(true);
        }
    }
	public virtual void endClip()
    {
        foreach (GameObject g in objectsToActivate)
        {
            g.SetActive(false);
        }
    }
}
