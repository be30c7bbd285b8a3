/*
 * A one-shot timeline event that destroys objectsToDestroy and then its own game object when the
 * clock first reaches its trigger time.
 */
using UnityEngine;

public class BBTimelineDestroyer : BBTimelineEvent
{
    
    public GameObject[] objectsToDestroy;
    public Color gizmoColor = Color.red;


    void OnDrawGizmos()
    {
        // Forces duration to 1 so the gizmo box is one unit wide.
        duration = 1;

        Gizmos.color = gizmoColor;
        Vector3 t = transform.position;
        float d = duration;
        t.x += d / 2;
        Gizmos.DrawWireCube(t, new Vector3(d,1,1));
    }

    public override void setClipTime(float time)
    {
        if (hasTriggered)
        {
            return;
        }

        // Editor previews return here so nothing is destroyed while editing.
        if (inGizmos)
        {
            return;
        }

        base.setClipTime(time);
        
        if (time >= triggerTime)
        {
            hasTriggered = true;
        }
        else
        {
            return;
        }

        // If the clock is already a second or more past the trigger, as after a jump, the event is
        // marked triggered but destroys nothing.
        if (time >= (triggerTime + 1.0f))
        {
            //only trigger this effect once;
            return;
        }

       
        foreach (GameObject g in objectsToDestroy)
        {
            Destroy(g);
        }

        Destroy(this.gameObject);
        
    }
}
