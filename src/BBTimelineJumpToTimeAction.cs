/*
 * On click, moves the assigned timeline controller to the set time.
 */
using UnityEngine;

public class BBTimelineJumpToTimeAction : MonoBehaviour {
	
	public float time;
	public BBTimelineController control;
	
	void OnClick () {	
		control.jumpToTime(time);
	}
}
