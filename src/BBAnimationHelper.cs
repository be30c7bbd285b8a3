using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Timed callbacks run as coroutines on a host. Without a host they run on a hidden object kept
/// across scene loads, which is also what this component is for.
/// </summary>
public class BBAnimationHelper : MonoBehaviour {

	static BBAnimationHelper runner;

	static MonoBehaviour hostOrRunner(MonoBehaviour host)
	{
		if (host != null) {
			return host;
		}
		if (runner == null) {
			GameObject runnerObject = new GameObject("BBAnimationHelper");
			DontDestroyOnLoad(runnerObject);
			runner = runnerObject.AddComponent<BBAnimationHelper>();
		}
		return runner;
	}

	/// <summary>
	/// Calls onStep with a value going from 0 to 1 over duration, once per frame, ending with
	/// exactly 1, then onDone.
	/// </summary>
	public static void lerpMe(MonoBehaviour host, float duration, Action<float> onStep, Action onDone)
	{
		hostOrRunner(host).StartCoroutine(lerp(duration, onStep, onDone));
	}

	public static void lerpMe(MonoBehaviour host, float duration, Action<float> onStep)
	{
		lerpMe(host, duration, onStep, null);
	}

	public static void lerpMe(float duration, Action<float> onStep, Action onDone)
	{
		lerpMe(null, duration, onStep, onDone);
	}

	public static void lerpMe(float duration, Action<float> onStep)
	{
		lerpMe(null, duration, onStep, null);
	}

	public static void playAfterDelay(MonoBehaviour host, float delay, Action action)
	{
		hostOrRunner(host).StartCoroutine(afterDelay(delay, action));
	}

	public static void playOnNextFrame(MonoBehaviour host, Action action)
	{
		playAfterDelay(host, 0f, action);
	}

	/// <summary>
	/// Runs action on the first later frame in which the mouse button or a touch is released.
	/// </summary>
	public static void playOnNextInputEvent(Action action)
	{
		hostOrRunner(null).StartCoroutine(afterInput(action));
	}

	static IEnumerator lerp(float duration, Action<float> onStep, Action onDone)
	{
		float startTime = Time.time;
		while (Time.time - startTime < duration) {
			onStep((Time.time - startTime) / duration);
			yield return null;
		}
		onStep(1f);
		if (onDone != null) {
			onDone();
		}
	}

	static IEnumerator afterDelay(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	static IEnumerator afterInput(Action action)
	{
		do {
			yield return null;
		} while (!Input.GetMouseButtonUp(0) && !(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended));
		action();
	}
}
