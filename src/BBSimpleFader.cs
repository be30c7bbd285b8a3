using UnityEngine;

/// <summary>
/// The full-screen fader on the object named "SimpleFader": a BBFader whose camera is switched on
/// for a fade and off after it, and which can run an action while the screen is covered.
/// </summary>
public class BBSimpleFader : BBFader
{
	public Camera fadeCamera;

	System.Action middleAction;
	System.Action endAction;

	public void turnOnCamera()
	{
		fadeCamera.enabled = true;
	}

	public void turnOffCamera()
	{
		fadeCamera.enabled = false;
	}

	/// <summary>
	/// Fades out, runs middle while the screen is covered, fades back in, then runs end.
	/// </summary>
	public void fadeWithActions(System.Action middle, System.Action end)
	{
		middleAction = middle;
		endAction = end;
		target = gameObject;
		action = "fadeDidCover";
		startFade();
	}

	void fadeDidCover()
	{
		middleAction();
		action = "fadeDidClear";
		startFadeIn(true);
	}

	void fadeDidClear()
	{
		endAction();
	}
}
