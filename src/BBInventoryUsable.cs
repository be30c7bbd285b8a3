using UnityEngine;
using System.Collections;

public class BBInventoryUsable : BBInventoryCategory {
	
	public GameObject buttonPrefab;
	public Vector3 startLocalPosition = Vector3.zero;
	public float height = 45;
	
	private ArrayList buttons = new ArrayList();
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}
	
	public void lateLoad()
	{
		// Delayed so the character's inventory is in place before the first build.
		Invoke("updateDisplay", 0.2f);
		BBNotificationServer.instance.addObserver(this.gameObject, "BBItemWasUsedNotification");
	}
	
	public void BBItemWasUsedNotification()
	{
		Invoke("updateDisplay", 0.1f);
	}

	public override void updateDisplay()
	{
		//	Remove previously created all buttons.
		//
		foreach (GameObject button in buttons)
		{
			DestroyObject(button);
		}
		
		buttons.Clear();
	
		//	Don't forget to repopulate the items list first.
		//
		ArrayList items = BBInventorySorter.filteredList(BBGameController.instance.character, categories);
    	
		//  If there's no item that falls into this category category, update the empty label and hide our games objects  
    	//	else, show them.
    	//
    	
    	if (items.Count == 0)
    	{
			listLabel.gameObject.SetActive(true);

			handleEmpty();
			return;
		}
		
		this.gameObject.SetActive(true);
		listLabel.gameObject.SetActive(false);

		//	Cool, we have available items for this category.  First we add a 
    	//	button.  Then we push the button vertically downwards or inwards by a 
    	//	predefined Delta value.  Finally we send the item to the recently created
    	//	button so that the button can become itself.  For simplicity sake, we 
    	//	use an attached script to each button to hook it up with appropriate 
    	//	function calls or special effects.
    	//
    	
    	int buttonCount = 0;
    	Vector3 currentLocalPosition = startLocalPosition;
    	
		foreach(BBInventoryItem item in items)
    	{
    		// Items with zero or negative quantity get no button, so the list can still end up
    		// empty below.
    		if (item.quantity < 1) continue;
    		
    		buttonCount ++;
    		
    		//	Add the new button instance.
    		//
    		GameObject button = NGUITools.AddChild(this.gameObject, buttonPrefab);
    		
    		// Tracked so the next refresh can destroy these buttons before building new ones.
    		buttons.Add(button);
    		
    		button.transform.parent = transform;
    	   	button.transform.localPosition = currentLocalPosition;
    		button.transform.localScale = Vector3.one;
    		
    		//	Then we set the item vlaue for the newly created button instance.  The
    		//	button will take over from here.
    		//
    		button.SendMessage("setInventoryItem", item, SendMessageOptions.DontRequireReceiver);
    		
    		//	Then we push the button vertically downwards or inwards by a
    		//	predefined Delta value.
    		//
    		currentLocalPosition.y -= height;
    	}
    	
    	// Reached when every filtered item had quantity below 1, so the empty label is shown just
    	// as for an empty list.
    	if (buttonCount == 0)	// but no usable items on the screen though.  
    	{
			listLabel.gameObject.SetActive(true);
			
			handleEmpty();
			return;
		}
	}
  
}
