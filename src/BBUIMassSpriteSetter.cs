/*
 * Editor helper: ticking setNow assigns spriteName to the UISprite on this object, and on every
 * descendant when recurse is set, at the next gizmo draw, then clears the flag. Objects without a
 * UISprite are skipped, but their children are still visited.
 */
using UnityEngine;

public class BBUIMassSpriteSetter : MonoBehaviour {
	
	
	public bool setNow;
	public string spriteName = string.Empty;
	public bool recurse;

	void OnDrawGizmos()
	{
		if(setNow)
		{
			setNow = false;
			setSprite(this.gameObject);
		}
	}
	
	public void setSprite(GameObject widgetObject)
	{
		UISprite sprite = widgetObject.GetComponent<UISprite>();
		if(sprite != null)
		{
			Debug.Log("set name " + spriteName);
			sprite.spriteName = spriteName;
		}
		
		if(!recurse)
		{
			return;
		}
		
		foreach (Transform child in widgetObject.transform)
		{
			setSprite(child.gameObject);
		}
	}
}
