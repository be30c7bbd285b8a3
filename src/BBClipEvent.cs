using UnityEngine;

/// <summary>
/// Base of the effects a BBTimelineTrigger fires; each subclass overrides OnClipTrigger.
/// </summary>
public class BBClipEvent : MonoBehaviour {

	public virtual void OnClipTrigger() {
	}
}
