/*
 * Moves the object by speed per second and wraps its local x between -extent.x and extent.x; y and
 * z never wrap.
 */
using UnityEngine;

public class BBMover : MonoBehaviour {

	public Vector3 speed = Vector3.right;
	public Vector3 extent;
	
	// Update is called once per frame
	void Update () {
		transform.localPosition += speed * Time.deltaTime;
		
		Vector3 mypos = transform.localPosition;
		
		if( mypos.x > extent.x ){
			mypos.x = -extent.x;
			transform.localPosition = mypos;
		}
		
		if( mypos.x < -extent.x ){
			mypos.x = extent.x;
			transform.localPosition = mypos;
		}
	}
}
