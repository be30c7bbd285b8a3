/*
 * Editor helper: ticking makePixelPerfectNow resets this object's UIWidget to its pixel-perfect
 * size and then multiplies its scale by scaleFactor, so 0.5 halves it.
 */
using UnityEngine;

public class BBUIMassResizer : MonoBehaviour {

	public float scaleFactor = 0.5f;
	public bool makePixelPerfectNow;

	void OnDrawGizmos()
	{
		if(makePixelPerfectNow)
		{
			makePixelPerfectNow = false;
			
			UIWidget widget = GetComponent<UIWidget>();
			
			if(widget == null)
			{
				return;	
			}
			
			widget.MakePixelPerfect();
			widget.transform.localScale = widget.transform.localScale * scaleFactor;
		}
	}
}
