/*
 * Starts the object at near-zero scale and, after delay, sparkles repeatedly. It spins 0 to 90
 * degrees about z over twice duration while growing to full scale and shrinking back, each over
 * duration, then schedules the next sparkle after delay2.
 */
using UnityEngine;

public class BBSparkle : MonoBehaviour
{

    public float delay = 1.0f;
    public float delay2 = 1.5f;
    public float duration = 0.5f;
    private Vector3 small = new Vector3(0.001f, 0.001f, 0.001f);

    private void Start()
    {
        transform.localScale = small;
        Invoke("sparkle", delay);
    }

    private void sparkle()
    {

        Vector3 startRot = Vector3.zero;
        Vector3 endRot = Vector3.zero;
        endRot.z = 90;
			
        BBAnimationHelper.lerpMe(this, duration * 2.0f, (float lerpValue) =>
        {
            transform.localEulerAngles = Vector3.Lerp(startRot, endRot, lerpValue);
        });

        BBAnimationHelper.lerpMe(this, duration, (float lerpValue) =>
        {
				// Lerping from the current scale gives an eased growth rather than a linear one.
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, lerpValue);
        },
         () =>
         {
             BBAnimationHelper.lerpMe(this, duration, (float lerpValue) =>
             {
					transform.localScale = Vector3.Lerp(transform.localScale, small, lerpValue);
             },
             () =>
             {
                 Invoke("sparkle", delay2);
             });
         });

    }
}
