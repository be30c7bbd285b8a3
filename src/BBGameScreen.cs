using UnityEngine;

/// <summary>
/// The screen size in pixels, as floats for layout arithmetic.
/// </summary>
public static class BBGameScreen {

	public static float Width()
	{
		return Screen.width;
	}

	public static float Height()
	{
		return Screen.height;
	}
}
