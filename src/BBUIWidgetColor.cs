/*
 * Colours this object's UIWidget with a BBConfigManager colour looked up by colorKey, and applies
 * it again on every BBConfigDidUpdate notification. A null key skips both the colouring and the
 * registration, and updates ignore an empty key. When there is no UIWidget, setWidgetColor does
 * nothing.
 */
using UnityEngine;

public class BBUIWidgetColor : MonoBehaviour {

	public string colorKey;
	
	UIWidget theWidget;
		
	// Use this for initialization
	void Start () {

		
		theWidget = this.gameObject.GetComponent<UIWidget>();
		
		if(colorKey==null)
		{
			return;
		}
		
		setWidgetColorKey(colorKey);
		
		BBNotificationServer.instance.addObserver(this.gameObject,"BBConfigDidUpdate");
	}
	
	public void BBConfigDidUpdate()
	{
		if(colorKey==null || colorKey.Length<1)
		{
			return;
		}
		setWidgetColorKey(colorKey);
	}
	
	public void setWidgetColorKey(string key)
	{
		Color newColor = BBConfigManager.instance.colorForKey(key);
		
		setWidgetColor(newColor);
	}
	
	public void setWidgetColor(Color contentColor)
	{
		if(theWidget==null)
		{
			theWidget = this.gameObject.GetComponent<UIWidget>();
		}
		
		if(theWidget==null)
		{
			return;
		}
		
		theWidget.color = contentColor;
		
		theWidget.MarkAsChanged();
	}
}
