/*
 * Editor helper that tints the UILabel and, optionally, any UIWidget on this object, and on every
 * descendant when recurse is set. Ticking tintNow triggers one pass the next time gizmos are
 * drawn, and the flag then clears itself.
 */
using UnityEngine;

public class BBUIMassColorTinter : MonoBehaviour {

	public Color colorTint = Color.white;
	
	public bool tintNow;
	public bool recurse;
	public bool includeAllWidgets;
	
	public bool includeLabels = true;

	void OnDrawGizmos()
	{
		if(tintNow)
		{
			Debug.Log("TINT!!");
			tintNow = false;
			setColor(this.gameObject);
		}
	}
	
	public void setColor(GameObject widgetObject)
	{
		if(includeLabels)
		{
			UILabel label = widgetObject.GetComponent<UILabel>();
			if(label != null)
			{
				label.color = colorTint;
				
			}
		}
		
		if(includeAllWidgets)
		{
			UIWidget widget = widgetObject.GetComponent<UIWidget>();
			if(widget != null)
			{
				widget.color = colorTint;
				
			}			
		}

			
		if(!recurse)
		{
			return;
		}
		
		foreach (Transform child in widgetObject.transform)
		{
			setColor(child.gameObject);
		}
	}
}
