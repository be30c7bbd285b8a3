/*
 * An eased clip that plays the attached AudioSource during its span, raising the volume from zero
 * over the ease-in and lowering it to zero over the ease-out.
 */
using UnityEngine;

public class BBTimelineFadeSound : BBTimelineEaseClip
{
    void Start()
    {
        if (audio != null)
        {
            audio.volume = 0;
        }
    }

    override protected Color clipColor()
    {
        return Color.green;
    }

    override protected Color easeColor()
    {
        return Color.yellow;
    }

    override public void clipLerp(float lerpValue)
    {
        // Editor previews return here so no sound starts while editing.
        if (inGizmos)
        {
            return;
        }

        if (audio == null)
        {
            return;
        }

        // Full volume is set first on each call; setClipTime calls clipLerp before the ease hooks,
        // which then override it, and the middle span keeps it at 1.
        audio.volume = 1;

        // Stops once overall progress is all but complete; otherwise starts playback if it is not
        // already running.
        if (lerpValue < 0 || lerpValue > 0.999)
        {
            audio.Stop();
        }
        else
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }
    }

    override public void easeInLerp(float lerpValue)
    {
        if (audio != null)
        {
            audio.volume = Mathf.Lerp(0, 1, lerpValue);
        }
    }

    override public void easeOutLerp(float lerpValue)
    {
        if (audio != null)
        {
            audio.volume = Mathf.Lerp(1, 0, lerpValue);
        }
    }

}
