using UnityEngine;

public class BBUISpacer : MonoBehaviour {
	//add to (or set your) x based on how much space you want to the right of your box
	public float normalizedXPosition = 0.5f;
	
	float pixelJitter;

	/// <summary>
	/// worldWidth works out to Height / (Height / Width) = Width. normalizedXPosition 0 places the
	/// object at the left edge, 0.5 at the centre, and 1 at the right edge.
	/// </summary>
	void Start () {
		float height = BBGameScreen.Height();
		float aspectRatio = BBGameScreen.Height() / BBGameScreen.Width();
		float worldWidth = height / aspectRatio;
		
		
		Vector3 pos = transform.localPosition;
		
		pos.x = worldWidth / -2f + normalizedXPosition * worldWidth;
		
		// pixelJitter is never assigned, so this offset stays at zero.
		pos.x += Random.Range( -pixelJitter / 2f , pixelJitter / 2f );
		
		transform.localPosition = pos;
	}
}
