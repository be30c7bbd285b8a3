using UnityEngine;

/// <summary>
/// Base of the touch gesture recognizers: NGUI sends OnPress and OnDrag, a subclass decides when
/// its gesture happened and calls notifyTarget, which sends message to target.
/// </summary>
public class BBGestureRecognizer : MonoBehaviour
{
	public GameObject target;
	public string message;

	protected virtual void OnPress(bool isPressed)
	{
	}

	protected virtual void OnDrag(Vector2 delta)
	{
	}

	protected void notifyTarget()
	{
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
