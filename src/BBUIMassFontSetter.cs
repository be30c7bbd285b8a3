/*
 * Editor helper: ticking setNow assigns theFont to the UILabel on this object, and on every
 * descendant when recurse is set, at the next gizmo draw, then clears the flag.
 */
using UnityEngine;

public class BBUIMassFontSetter : MonoBehaviour {
	
	public UIFont theFont;
	
	public bool setNow;
	public bool recurse;

	void OnDrawGizmos()
	{
		if(setNow)
		{
			setNow = false;
			setFont(this.gameObject);
		}
	}
	
	public void setFont(GameObject widgetObject)
	{
		UILabel label = widgetObject.GetComponent<UILabel>();
		if(label != null)
		{
			label.font = theFont;
			
		}
		
		if(!recurse)
		{
			return;
		}
		
		foreach (Transform child in widgetObject.transform)
		{
			setFont(child.gameObject);
		}
	}
}
