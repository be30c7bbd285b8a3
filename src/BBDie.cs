using UnityEngine;

/// <summary>
/// One die of the BBDiceThrower: active only while it rolls, when it tumbles each frame; value is the
/// face it settled on.
/// </summary>
public class BBDie : MonoBehaviour
{
	public int value;
	public float spinPerFrame = 30.0f;

	void Update()
	{
		transform.Rotate(Vector3.forward, spinPerFrame);
	}

	public int settle()
	{
		value = Random.Range(1, 7);
		gameObject.SetActive(false);
		return value;
	}
}
