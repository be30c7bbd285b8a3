// Stand-in for the GoKit tween library's two Transform extensions: a hidden component lerps the value on the frame loop. Plain working replacement, not GoKit's code.
using UnityEngine;

public static class GoKitTweenExtensions
{
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue)
	{
		return GoTween.begin<GoLocalPositionTween>(self, duration, endValue);
	}

	public static GoTween localEularAnglesTo(this Transform self, float duration, Vector3 endValue)
	{
		return GoTween.begin<GoLocalEulerAnglesTween>(self, duration, endValue);
	}
}

/// <summary>
/// Lerps one Vector3 of its transform from the value at the call to the end value over duration
/// seconds (Time.deltaTime per Update, component by component), then destroys itself. A new tween of
/// the same property on the same transform takes over the running one.
/// </summary>
public abstract class GoTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;
	bool done;

	protected abstract Vector3 value { get; set; }

	internal static GoTween begin<T>(Transform target, float duration, Vector3 endValue) where T : GoTween
	{
		T tween = target.gameObject.GetComponent<T>();
		if (tween == null || tween.done) tween = target.gameObject.AddComponent<T>();
		tween.from = tween.value;
		tween.to = endValue;
		tween.duration = duration;
		tween.elapsed = 0;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		value = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
		if (elapsed >= duration)
		{
			done = true;
			Destroy(this);
		}
	}
}

public class GoLocalPositionTween : GoTween
{
	protected override Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
}

public class GoLocalEulerAnglesTween : GoTween
{
	protected override Vector3 value
	{
		get { return transform.localEulerAngles; }
		set { transform.localEulerAngles = value; }
	}
}
