using System.Collections;
using UnityEngine;

/// <summary>
/// Screen size and orientation for layout. Screens are designed at 768x1024 (turned with the
/// screen); aspectScale converts those design units to screen pixels.
/// </summary>
public class BBOrientationController {

	static BBOrientationController sharedInstance;

	public static BBOrientationController instance
	{
		get {
			if (sharedInstance == null) {
				sharedInstance = new BBOrientationController();
			}
			return sharedInstance;
		}
	}

	public static float screenWidth
	{
		get { return Screen.width; }
	}

	public static float screenHeight
	{
		get { return Screen.height; }
	}

	/// <summary>
	/// The largest rect of the same aspect ratio that fits the screen, e.g. 1000x500 on a 768x1024
	/// screen gives 768x384.
	/// </summary>
	public static Rect fitToScreen(Rect dimensions)
	{
		float scale = Mathf.Min(screenWidth / dimensions.width, screenHeight / dimensions.height);
		return new Rect(dimensions.x, dimensions.y, dimensions.width * scale, dimensions.height * scale);
	}

	public bool isLandscape
	{
		get { return screenWidth > screenHeight; }
	}

	/// <summary>
	/// Screens whose short side is under 640 pixels use the low resolution fonts.
	/// </summary>
	public ResolutionMode resolutionMode
	{
		get { return Mathf.Min(screenWidth, screenHeight) < 640 ? ResolutionMode.LOW_RESOLUTION : ResolutionMode.HIGH_RESOLUTION; }
	}

	public Hashtable currentRezSet
	{
		get {
			Hashtable rezSet = new Hashtable();
			rezSet["x"] = isLandscape ? 1024 : 768;
			rezSet["y"] = isLandscape ? 768 : 1024;
			return rezSet;
		}
	}

	public float aspectScale
	{
		get { return screenWidth / (int)currentRezSet["x"]; }
	}

	public float maxInlineImageWidth
	{
		get { return (int)currentRezSet["x"] * 0.8f; }
	}

	public float maxInlineImageHeight
	{
		get { return (int)currentRezSet["y"] * 0.5f; }
	}

	public void lockOrientation(bool locked)
	{
		PlayerPrefs.SetInt("BBScreenOrientationIsLocked", locked ? 1 : 0);
	}
}
