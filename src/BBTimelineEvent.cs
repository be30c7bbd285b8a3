/*
 * Base timeline event: it receives the timeline time from the controller, and once that passes
 * triggerTime plus duration it finishes and is marked triggered, so the controller stops calling
 * it.
 */
using UnityEngine;


public class BBTimelineEvent : MonoBehaviour
{
    public bool hasTriggered = false;
    public float triggerTime = 0;
    public float duration = 0;

    /// <summary>
    /// Set by the controller during editor previews so subclasses can skip side effects.
    /// </summary>
    public bool inGizmos;

    
    virtual public void setClipTime(float time)
    {
        //time can be negative -buffer time;
                
        float localTime = time - triggerTime;

        if (localTime > duration)
        {
            finishClip();
            return;
        }
    }

    virtual public void finishClip()
    {
        hasTriggered = true;
    }

}
