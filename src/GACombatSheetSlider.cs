/*
 * Slides the combat sheet into view with a slight tilt when it receives showCombatSheet, and back
 * to its starting spot on hideCombatSheet. Once hidden, it shrinks almost to nothing until shown
 * again.
 */
using UnityEngine;

public class GACombatSheetSlider : MonoBehaviour 
{
	public Vector3 showPosition;
	/// <summary>
	/// The sheet's position at Start, where hiding returns it.
	/// </summary>
	Vector3 parkingPosition;
	/// <summary>
	/// Receives updateDisplay on each show, and defaults to this object.
	/// </summary>
	public GameObject controllerDelegate;
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.2f;
	public float skewAngle = 3.0f;

	public float oneVsOneVerticalOffset = 65.0f;

	void Start () 
	{
		if(controllerDelegate == null)
		{
			controllerDelegate = gameObject;
		}
		parkingPosition = transform.localPosition;
	}
	

	/// <summary>
	/// Scales up first because smash shrinks the sheet to near zero after hiding; a smash still due
	/// is cancelled.
	/// </summary>
	void showCombatSheet(bool oneVsOne)
	{
		CancelInvoke("smash");
		transform.localScale = Vector3.one;

		Vector3 newAngle = transform.localEulerAngles;
		newAngle.z = skewAngle;

		controllerDelegate.SendMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
		
		// Prompts child widgets to redraw after the scale change.
		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);

		// The one-versus-one layout sits higher by the offset.
		if(oneVsOne)
		{
			Vector3 pos = showPosition;

			pos.y += oneVsOneVerticalOffset;

			transform.localPositionTo(slideInTime,pos);
		}
		else
		{
			transform.localPositionTo(slideInTime,showPosition);		
		}

		transform.localEularAnglesTo(slideInTime,newAngle);
	}

	void hideCombatSheet()
	{
		Vector3 newAngle = transform.localEulerAngles;
		newAngle.z = 0.0f;
		transform.localPositionTo(slideOutTime,parkingPosition);
		transform.localEularAnglesTo(slideOutTime,newAngle);

		// The shrink is timed to the end of the slide-out.
		Invoke("smash",slideOutTime);
	}

	void smash()
	{
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);

		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
}
