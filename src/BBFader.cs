using UnityEngine;

/// <summary>
/// Fades its renderer in fadeColor to opaque (startFade) or back to clear (startFadeIn) over
/// fadeTime. At the end it sends action to target: always after startFade, after startFadeIn only
/// when asked.
/// </summary>
public class BBFader : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public Color fadeColor = Color.black;
	public GameObject target;
	public string action;

	float alpha;
	float startAlpha;
	float endAlpha;
	float startTime;
	bool fading;
	bool notifyTarget;

	void Start()
	{
		setAlpha(alpha);
	}

	public void startFade()
	{
		beginFade(1f, true);
	}

	public void startFadeIn(bool notify)
	{
		beginFade(0f, notify);
	}

	void beginFade(float toAlpha, bool notify)
	{
		startAlpha = alpha;
		endAlpha = toAlpha;
		startTime = Time.time;
		notifyTarget = notify;
		fading = true;
	}

	void Update()
	{
		if (!fading)
		{
			return;
		}

		// Lerp clamps, so the last step lands exactly on endAlpha.
		setAlpha(Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / fadeTime));
		if (alpha != endAlpha)
		{
			return;
		}

		fading = false;
		if (notifyTarget && target != null)
		{
			target.SendMessage(action, SendMessageOptions.DontRequireReceiver);
		}
	}

	void setAlpha(float newAlpha)
	{
		alpha = newAlpha;
		Color color = fadeColor;
		color.a = alpha;
		renderer.material.color = color;
	}
}
