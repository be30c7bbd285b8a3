/*
 * Shows text looked up by key in BBConfigManager on a UILabel, or on a TextMesh when there is no
 * UILabel, and shrinks the label to fit maxWidth and maxHeight. Start records the starting scale.
 * When stringKey is set, Start applies it and registers for BBConfigDidUpdate, so the text reloads
 * whenever the config changes. Every text path ends in setLabelContent, which runs autoSizeLabel.
 * Fitting always restarts from originalScale, so repeated updates never compound the shrinking.
 */
using UnityEngine;

public class BBUILabelContent : MonoBehaviour {

	public string stringKey;

	UILabel theLabel;
	
	public float maxWidth;
	public float maxHeight;

	public Vector3 originalScale;

	// Use this for initialization
	void Start () {

		originalScale = this.gameObject.transform.localScale;
		
		theLabel = this.gameObject.GetComponent<UILabel>();
		
		// A null key leaves the text untouched and skips registering for config updates.
		if(stringKey==null)
		{
			return;
		}
		
		setLabelContentKey(stringKey);
		
		BBNotificationServer.instance.addObserver(this.gameObject,"BBConfigDidUpdate");
	}
	
	public void BBConfigDidUpdate()
	{
		if(stringKey==null || stringKey.Length<1)
		{
			return;
		}
		setLabelContentKey(stringKey);
	}
	
	public void appendContent(string content)
	{
		setLabelContent((theLabel!=null ? theLabel.text : this.GetComponent<TextMesh>().text) + content);
	}
	
	public void setLabelContentKey(string key)
	{
		// A key with no config value shows "cant find " plus the key, e.g. "cant find title", in
		// place of the old text.
		if(BBConfigManager.instance.stringForKey(key)==null)
		{
			setLabelContent("cant find " + key);
			return;
		}
		setLabelContent(BBConfigManager.instance.stringForKey(key));
	}
	
	public void setLabelContent(string content)
	{
		if(theLabel==null)
		{
			theLabel = this.gameObject.GetComponent<UILabel>();
		}
		
		// With no UILabel, the text goes to a TextMesh if there is one, and no auto-sizing is
		// done.
		if(theLabel==null)
		{
			TextMesh textMesh = this.GetComponent<TextMesh>();
			if(textMesh!=null)
			{
				textMesh.text = content;
			}
			return;
		}	
		theLabel.text = content;
		theLabel.MarkAsChanged();
		autoSizeLabel();
		theLabel.MarkAsChanged();
		
	}
	
	public void updateDisplay()
	{
		
		autoSizeLabel();
	}

	void autoSizeLabel()
	{
		if(theLabel==null)
		{
			theLabel = this.gameObject.GetComponent<UILabel>();
		}
		
		this.gameObject.transform.localScale = originalScale;
	
		// A maxWidth below 1 turns off both width and height fitting and leaves the original
		// scale.
		if(maxWidth < 1)
		{
			return;
		}
		
		theLabel = this.gameObject.GetComponent<UILabel>();
		// relativeSize is unscaled, so it is multiplied by the scale before comparing; e.g. 4 × 75
		// = 300 against a maxWidth of 250 shrinks to scale 62, which measures 248.
		Vector2 labelBounds = theLabel.relativeSize;
		labelBounds.x *= this.gameObject.transform.localScale.x;
		labelBounds.y *= this.gameObject.transform.localScale.y;
		
		Vector3 newScale = this.gameObject.transform.localScale;
		

		// Scale drops by one unit per step, so fitting assumes pixel-sized scales such as 75; it
		// stops at 1 even when the text does not fit.
		while(labelBounds.x > maxWidth && newScale.x > 1)
		{
			newScale.x -= 1;
			newScale.y -= 1;
			newScale.z = 1;
			
			this.gameObject.transform.localScale = newScale;
			labelBounds = theLabel.relativeSize;
			labelBounds.x *= this.gameObject.transform.localScale.x;
			labelBounds.y *= this.gameObject.transform.localScale.y;
		}
	
		if(maxHeight < 1)
		{
			return;
		}
		
		// The height pass continues from the width result and also stops once the x scale reaches
		// 1.
		while(labelBounds.y > maxHeight && newScale.x > 1)
		{
			newScale.x -= 1;
			newScale.y -= 1;
			newScale.z = 1;
			
			this.gameObject.transform.localScale = newScale;
			labelBounds = theLabel.relativeSize;
			labelBounds.x *= this.gameObject.transform.localScale.x;
			labelBounds.y *= this.gameObject.transform.localScale.y;
		}
		
		
	}

	void __OnDrawGizmos()
	{
		if(maxWidth<1)
		{
			return;
		}
		
		originalScale = new Vector3(75,75,1);
		
		autoSizeLabel();
	}
		
}
