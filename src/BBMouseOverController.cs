/*
 * Keeps a list of registered mouse-over areas and, every frame, tests the mouse position against
 * each area's cached screen rectangle, calling doMouseOver when inside and doMouseExit when
 * outside; the areas ignore repeated calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBMouseOverController : MonoBehaviour {

	public List<GameObject> areaList;
	
	// Use this for initialization
	void Start () {
		areaList = new List<GameObject>();
		BBNotificationServer.instance.addObserver(gameObject, "BBRegisterMouseArea" );
	}
	
	// Update is called once per frame
	void Update () {
	
		foreach( GameObject areaObject in areaList ){
			BBMouseOverArea theArea = areaObject.GetComponent<BBMouseOverArea>();
			if( theArea != null ){
				if( theArea.getScreenArea( false ).Contains(Input.mousePosition) ){
					theArea.doMouseOver();
				} else {
					theArea.doMouseExit();
				}
			}
		}

	}
	
	public void BBRegisterMouseArea( GameObject area ){
		if( area.GetComponent<BBMouseOverArea>() != null ){
			// The same object registered twice is added twice.
			areaList.Add( area );
		}
	}
}
