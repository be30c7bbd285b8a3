using UnityEngine;

/// <summary>
/// Base of an effect on a BBTimelineEaseClip's object; the clip calls clipLerp with 0 to 1 over
/// its duration.
/// </summary>
public class BBClipEffect : MonoBehaviour {

	public virtual void clipLerp( float lerpValue ) {
	}
}
