using UnityEngine;

/// <summary>
/// Spins around local forward at speed degrees per second.
/// </summary>
public class BBSpinner : MonoBehaviour {

	public float speed = -10;

	// Update is called once per frame
	void Update () {
	
		transform.Rotate( Vector3.forward, speed * Time.deltaTime );
	}
}
