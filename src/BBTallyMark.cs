/*
 * Shows the tally sprite for a mark count, sized pixel-perfect and then scaled by scaleFactor.
 */
using UnityEngine;

public class BBTallyMark : MonoBehaviour {

	private UISprite mySprite;
	public int value = 3;
	public float scaleFactor = 0.5f;
	
	/// <summary>
	/// Called through SendMessage, which reaches private methods.
	/// </summary>
	private void setMarkValue( int markNumber ){

		if( mySprite == null ){
			mySprite = GetComponent<UISprite>();	
		}
		mySprite.spriteName = "mark" + markNumber;
		mySprite.MakePixelPerfect();
		transform.localScale = transform.localScale * scaleFactor;
	}
}
