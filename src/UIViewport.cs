using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it render to the viewport specified by two other objects: topLeft and bottomRight.
/// Having such a camera is useful when you have a custom hierarchy that you want to be rendered in a specific portion of the screen.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera whose projection locates topLeft and bottomRight on screen; defaults to Camera.main
	/// at Start.
	/// </summary>
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Converts screen pixels to a normalized viewport. Y starts at br because screen y
			// grows upward. With a 1000px-wide screen and tl.x 250, x is 0.25.
			Rect rect = new Rect(
				tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			// Scales the orthographic size with the viewport height. A rect height of 0.5 with
			// fullSize 1 gives 0.5.
			float size = fullSize * rect.height;

			// Assigns only on change, so unchanged frames leave the camera untouched.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
