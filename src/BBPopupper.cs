using UnityEngine;

/// <summary>
/// Pops a transform open by growing its scale from collapsed to one, and closes it by shrinking
/// it back to float.Epsilon, over popTime seconds on the transform's own behaviour.
/// </summary>
public static class BBPopupper {

	public const float popTime = 0.25f;

	public static void lerpPop(Transform target)
	{
		lerpScale(target, Vector3.one);
	}

	public static void lerpUnpop(Transform target)
	{
		lerpScale(target, new Vector3(float.Epsilon, float.Epsilon, float.Epsilon));
	}

	static void lerpScale(Transform target, Vector3 finalScale)
	{
		Vector3 startScale = target.localScale;
		BBAnimationHelper.lerpMe(target.GetComponent<MonoBehaviour>(), popTime, (float lerpValue) => {
			// The last step sets the final scale exactly, since Lerp loses float.Epsilon against 1.
			target.localScale = lerpValue < 1f ? Vector3.Lerp(startScale, finalScale, lerpValue) : finalScale;
		});
	}
}
