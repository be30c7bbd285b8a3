/*
 * Hides a panel by shrinking its transform to 0.001 and optionally deactivating children, and
 * restores it later. The panel is smashed once BBLateLoadHasCompleted is posted; unsmashPanel is
 * there for other code to call. Both paths broadcast MarkAsChanged so widgets refresh. Unsmashing
 * also broadcasts ResetPosition and zeroes the x offset of clippingPanel's clip range.
 */
using UnityEngine;


public class BBUIPanelCrusher : MonoBehaviour {
	public UIPanel clippingPanel;
	
	public GameObject[] kidsToActivate;
	
	public bool activateOnUnsmash = true;
	public bool deactivateOnSmash = true;
	
	public void Start()
	{
		BBNotificationServer.instance.addObserver(this.gameObject,"BBLateLoadHasCompleted");
	}
	
	public void BBLateLoadHasCompleted()
	{
		smashPanel();
	}
	
	public void smash()
	{
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
	}
	
	public void unsmash()
	{
		transform.localScale = Vector3.one;
		this.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
	public void smashPanel()
	{
		smash();
		
		if(!deactivateOnSmash)
		{
			return;
		}
		
		// A non-empty kidsToActivate limits deactivation to those objects; an empty array affects
		// all children recursively.
		if(kidsToActivate.Length > 0)
		{
			foreach(GameObject kiddo in kidsToActivate)
			{
				kiddo.SetActive(false);
			}
		}
		else
		{
			this.gameObject.setChildrenActiveRecursively(false);	
		}
		
		this.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		
	}
	
	public void unsmashPanel()
	{
		unsmash();
		
		if(!activateOnUnsmash)
		{
			return;
		}
		
		if(kidsToActivate.Length > 0)
		{
			foreach(GameObject kiddo in kidsToActivate)
			{
				kiddo.SetActive(true);
			}
		}
		else
		{
			this.gameObject.setChildrenActiveRecursively(true);	
		}
		this.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		this.gameObject.BroadcastMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
		
		if(clippingPanel!=null)
		{
			Vector4 clipRange = clippingPanel.clipRange;
			clipRange.x = 0;
			clippingPanel.clipRange = clipRange;
		}
	}
}
