/*
 * An eased clip that fades objectsToFade up to destinationAlpha over the ease-in, holds it through
 * the middle and fades it back to zero over the ease-out.
 */
using UnityEngine;

public class BBTimelineFadeClip : BBTimelineEaseClip
{
    public UIWidget[] objectsToFade;
    public float destinationAlpha = 1;

    void Start()
    {
        // Starts hidden, since alpha zero also deactivates each widget.
        setAlpha(0);
    }

    void setAlpha(float alpha)
    {
        foreach (UIWidget w in objectsToFade)
        {
            Color c = w.color;
            c.a = alpha;
            w.color = c;

            // A widget at zero alpha is deactivated, and any visible alpha reactivates it.
            if (alpha > 0)
            {
                w.gameObject.SetActive(true);
            } else {
                w.gameObject.SetActive(false);
            }
        }
    }

    override public void middleClip()
    {
        setAlpha(destinationAlpha);
    }

    override public void easeInLerp(float lerpValue)
    {
        setAlpha(Mathf.Lerp(0, destinationAlpha,lerpValue));
    }

    override public void easeOutLerp(float lerpValue)
    {
        setAlpha(Mathf.Lerp(destinationAlpha, 0, lerpValue));
    }

}
