/*
 * Runs one shared popup dialog: a text label, an optional input field and up to buttons.Length
 * buttons, sized to fit the text. Callers fill it in and then call showPopup, which lays it out in
 * resizeFrame and scales it in. A button press reaches buttonWasPressed, which reads the index
 * from the button's name, runs the stored action, and closes the popup 0.1 seconds later. The
 * action arrays are created in Start, so setButtonAction only works after Start has run.
 */
using UnityEngine;

public class BBUIPopupPanel : MonoBehaviour {

	public float panelWidth = 350;
	public GameObject[] widgetsToSize;

	public int buttonCount = 1;
	public float inputHeight = 65;
	
	public int labelSidePadding = 10;
	public int topMargin = 10;
	public int bottomMargin = 10;
	public int gutterTwixtLabelAndButtons = 15;
	public int buttonPadding = 10;
	public UIPanel panelToPop;
	public UILabel contentsLabel;

	public UIImageButton[] buttons;
	public UIInput inputField;
	
	System.Action[] buttonActions;
	GameObject[] buttonTargets;
	
	BBPopupLink[] linkButtonTargets;
	
	/// <summary>
	/// Set by whichever setButtonAction overload ran last, and applies to every button: when true,
	/// presses go through performActionOnStoryLink, which also needs a BBPopupLink target at that
	/// index.
	/// </summary>
	bool targetsAreNotGameobjects;
	
	static BBUIPopupPanel sharedStaticPanel;
	
	public float popTime1 = 0.5f;
	public float popTime2 = 0.1f;
	
	/// <summary>
	/// Finds the first BBUIPopupPanel in the scene on first use and caches it; if there is none, it
	/// logs and returns null.
	/// </summary>
	public static BBUIPopupPanel sharedPopupPanel
	{
		get
		{
			if(sharedStaticPanel==null)
			{
				sharedStaticPanel = Object.FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
				if(sharedStaticPanel==null)
				{
					Debug.Log("Could not locate a BBUIPopupPanel object. You have to have exactly one BBUIPopupPanel in the scene.");
					return null;
				}
			}
			return sharedStaticPanel;
		}
	}
	
	/// <summary>
	/// Fills the shared panel with the text and one button that sends delegateAction to
	/// delegateObject, places it at the configured portrait offset or at the world origin, then
	/// shows it.
	/// </summary>
	public static void popupSingleButton(string content, string buttonLabel, string delegateAction, GameObject delegateObject, bool offsetForPortrait)
	{
		sharedPopupPanel.setPopupContents(content);
		sharedPopupPanel.buttonCount = 1;
		sharedPopupPanel.setButtonLabel(0,buttonLabel);
		sharedPopupPanel.setButtonAction(0,delegateAction,delegateObject);
		
		if(offsetForPortrait)
		{
			sharedPopupPanel.transform.position = BBConfigManager.instance.vector3ForKey("unityPopupPortraitOffset");
		}
		else
		{
			sharedPopupPanel.transform.position = Vector3.zero;
		}
		
		sharedPopupPanel.showPopup();
	}
	
	void Start()
	{
		// A near-zero scale keeps the panel invisible until BBPopupper.lerpPop scales it in.
		panelToPop.transform.localScale = new Vector3(float.Epsilon,float.Epsilon,float.Epsilon);
		buttonActions = new System.Action[buttons.Length];
		buttonTargets = new GameObject[buttons.Length];
		linkButtonTargets = new BBPopupLink[buttons.Length];
		
		int count = 0;
		
		foreach(UIImageButton button in buttons)
		{
			buttonActions[count] = null;
			buttonTargets[count] = null;
			linkButtonTargets[count] = null;
			
			// Each button is named by its index and wired to send buttonWasPressed here.
			// unNameButtons below then renames them all, so only buttons later labelled through
			// setButtonLabel carry an index in their name.
			button.gameObject.name = "button_" + count++;
			
			UIButtonMessage uiButtonMessage = button.gameObject.GetComponent<UIButtonMessage>();
			
			if(uiButtonMessage == null)
			{
				print("BUTTON IS MISSING UIBUTTONMESSAGE");
				continue;
			}
			
			uiButtonMessage.target = this.gameObject;
			uiButtonMessage.functionName = "buttonWasPressed";
		}
		
		inputField.gameObject.SetActive(false);
		
		unNameButtons();
	}
	
	public void testAction()
	{
		print("this works!");
	}

	/// <summary>
	/// Takes the index from the part after the single underscore: "AutoplayPopupButton_2" gives 2,
	/// while "InactivePopupButton" has no underscore and falls back to 0.
	/// </summary>
	public void buttonWasPressed(GameObject button)
	{
		int buttonIndex = 0;
		
		string[] nameParts = button.name.Split("_"[0]);
		
		if(nameParts.Length == 2)
		{
			buttonIndex = int.Parse(nameParts[1]);
		}
		
		performAction(buttonIndex);
		unNameButtons();
		Invoke("unpop",0.1f);
	}
	
	//this happens even if it closes the panel
	public void performAction(int actionIndex)
	{
		if(targetsAreNotGameobjects)
		{
			Debug.Log("targetsAreNotGameobjects" + actionIndex);
			performActionOnStoryLink(actionIndex);
			return;
		}
		if(buttonActions[actionIndex]!=null)
		{
			buttonActions[actionIndex]();
		}
	}
	
	public void performActionOnStoryLink(int actionIndex)
	{
		if(!targetsAreNotGameobjects)
		{
			performAction(actionIndex);
			
		}
		else
		{
			if(buttonActions[actionIndex]!=null && linkButtonTargets[actionIndex]!=null)
			{
				buttonActions[actionIndex]();
			}
		}
	}
	
	public void setButtonAction(int buttonIndex, System.Action completion)
	{
		buttonActions[buttonIndex] = completion;
		targetsAreNotGameobjects = false;
	}
	
	public void setButtonAction(int buttonIndex, string action, GameObject target)
	{
		
		buttonActions[buttonIndex] = () => {
			target.SendMessage(action,SendMessageOptions.DontRequireReceiver);
		};
		buttonTargets[buttonIndex] = target;
		targetsAreNotGameobjects = false;
	}
	
	public void setButtonAction(int buttonIndex, string action, BBPopupLink target)
	{
		buttonActions[buttonIndex] = () => {
			target.performPopupButtonAction(buttonIndex);
		};
		linkButtonTargets[buttonIndex] = target;
		targetsAreNotGameobjects = true;
	}
	
	public void setInputLabel(string label)
	{
		// Activating the input field makes resizeFrame reserve room for it; unpop deactivates it
		// again.
		inputField.gameObject.SetActive(true);
		foreach(Transform child in inputField.gameObject.transform)
		{
			UILabel childLabel = child.gameObject.GetComponent<UILabel>();
			if(childLabel!=null)
			{
				childLabel.text = label;	
			}
		}
	}
	
	public string inputString()
	{
		foreach(Transform child in inputField.gameObject.transform)
		{
			UILabel childLabel = child.gameObject.GetComponent<UILabel>();
			if(childLabel!=null)
			{
				return childLabel.text;	
			}
		}
		return null;
	}
	
	public void setButtonLabel(int buttonIndex, string label)
	{
		if(buttonIndex >= buttons.Length)
		{
			return;
		}
		
		UIImageButton button = buttons[buttonIndex];
		button.gameObject.name = "AutoplayPopupButton_" + buttonIndex;
		foreach(Transform child in button.gameObject.transform)
		{
			UILabel childLabel = child.gameObject.GetComponent<UILabel>();
			if(childLabel!=null)
			{
				childLabel.text = label;	
			}
		}
	}
		
	public void test()
	{
		popupSingleButton("Bacon ipsum dolor sit amet magna aliquip quis bacon, in veniam culpa. Pork belly tongue tempor ad venison strip steak sausage. Est pancetta incididunt, qui tail pork belly bacon reprehenderit eiusmod venison exercitation.",
			"Test this Button","testAction",this.gameObject,false);
	}
	
	public void appendPopupContents(string newContents)
	{
		contentsLabel.text = contentsLabel.text + newContents;
		// The label wraps inside the panel width minus the side padding, e.g. 350 − 10 = 340.
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
	
	public void setPopupContents(string newContents)
	{
		contentsLabel.text = newContents;
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
		
	public void showPopup()
	{
		// While pauseCombat is set, layout and popping wait for the next input event; the open
		// notification is posted right away in both cases.
		if(BBScreenShotController.instance.pauseCombat)
		{
			BBAnimationHelper.playOnNextInputEvent(() => {
				resizeFrame();
				popup();
			});
		}
		else
		{
			resizeFrame();
			popup();
		}

		
		BBNotificationServer.instance.postNotification("BBOpenPopupNotification");
	}
	
	/// <summary>
	/// Height is summed from top to bottom: topMargin, then the label's printed height times its y
	/// scale, then a gutter. Next come the input field and a second gutter when the field is
	/// active. Then each of the first buttonCount buttons adds its background height times its
	/// scale, plus buttonPadding, and bottomMargin closes the sum. Example: margins of 10, text 40
	/// high, a gutter of 15 and one 50-high button with padding 10 give 135.
	/// </summary>
	public void resizeFrame()
	{
		
		float newHeight = topMargin;
		
		UIFont font = contentsLabel.font;
		Vector2 textSize = font.CalculatePrintedSize(contentsLabel.processedText,false,UIFont.SymbolStyle.Uncolored);

		// account for scale
		textSize.y *= contentsLabel.transform.localScale.y;
		
		newHeight += textSize.y;
		
		newHeight += gutterTwixtLabelAndButtons;
	
		if(inputField.gameObject.activeSelf)
		{
			newHeight += inputHeight;
			newHeight += gutterTwixtLabelAndButtons;
		}
		for(int i = 0;i < buttonCount;i++)
		{
			UIImageButton button = buttons[i];
			newHeight += button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			newHeight += buttonPadding;
			
			button.gameObject.SetActive(true);
		}
		
		newHeight += bottomMargin;
		
		// Buttons past buttonCount are deactivated, so they take no space.
		for(int i = buttonCount ;i < buttons.Length;i++)
		{
			UIImageButton button = buttons[i];
			button.gameObject.SetActive(false);
		}

		//move title to proper height
		Vector3 currentPosition = Vector3.zero;
		
		// Layout moves a cursor down from the top edge at +newHeight/2. With the 135 example the
		// label centre lands at 67.5 − 10 − 20 = 37.5, and the cursor then sits at the label's
		// bottom edge, 17.5.
		currentPosition.z = -1;
		currentPosition.y += newHeight/2;
		
		//topMargin
		currentPosition.y -= topMargin;
		currentPosition.y -= textSize.y/2;
		
		contentsLabel.cachedTransform.localPosition = currentPosition;
		
		//this is a little clever
		//when moving to the second operation don't update the y because
		// we did it in the first
		currentPosition.y -= textSize.y/2;

		if(inputField.gameObject.activeSelf)
		{
			currentPosition.y -= gutterTwixtLabelAndButtons;
			currentPosition.y -= inputHeight/2;
			inputField.gameObject.transform.localPosition = currentPosition;
			
			currentPosition.y -= inputHeight/2;
		}
		
		// Continuing the example, the gutter brings the cursor to 2.5 and the 50-high button is
		// centred at −22.5. Padding then leaves the cursor at −57.5, which is 10 above the bottom
		// edge at −67.5.
		currentPosition.y -= gutterTwixtLabelAndButtons;
		for(int i = 0;i < buttonCount;i++)
		{
			UIImageButton button = buttons[i];
			
			
			float buttonHeight = button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			
			currentPosition.y -= buttonHeight/2;
			button.transform.localPosition=currentPosition;
			
			currentPosition.y -= buttonHeight/2;
			
			//lower on y for next one
			if(i < buttonCount)
			{
				currentPosition.y -= buttonPadding;
			}
		}
		
		
		foreach(GameObject sizeObject in widgetsToSize)
		{
			UIWidget widget = sizeObject.GetComponent<UIWidget>();
			
			if(widget != null)
			{
				widget.cachedTransform.localScale = new Vector3(panelWidth,newHeight,1);
			}
			else
			{
				sizeObject.transform.localScale = new Vector3(panelWidth,newHeight,1);
			}
		}
		
		Vector3 position = this.transform.localPosition;
		
		//okay, check if the box is too high for the screen
		//figure out where the top is
		float topEdgeY = position.y + newHeight/2;
		
		float halfScreenHeight = BBOrientationController.screenHeight/2;
		
		// When the top edge reaches half the screen height, the panel moves down by half the
		// overshoot plus 10. For example, a panel at y 100 that is 400 tall has its top at 300; on
		// a 480-high screen that is 60 over, so y becomes 100 − 30 − 10 = 60.
		if(topEdgeY >= halfScreenHeight)
		{
			//so instead of calculating this based on the center offset
			// I'm going to calculate it based on a top of screen offset
			float offset = topEdgeY - halfScreenHeight;
			
			position.y -= offset/2;
			position.y -= 10;
			this.transform.localPosition = position;
		}
		
		markPanel();
	}
	
	public void popup()
	{
		BBPopupper.lerpPop(panelToPop.transform);
	}
	
	/// <summary>
	/// Gives every button the same name with no underscore, so pressing an unlabelled button
	/// resolves to index 0.
	/// </summary>
	public void unNameButtons()
	{
		foreach(UIImageButton button in buttons)
		{
			button.gameObject.name = "InactivePopupButton";
		}
	}
	/// <summary>
	/// Hides the input field, so the next popup leaves it out unless setInputLabel is called again,
	/// then scales the panel out and posts the close notification.
	/// </summary>
	public void unpop()
	{
		inputField.gameObject.SetActive(false);
		BBPopupper.lerpUnpop(panelToPop.transform);
		BBNotificationServer.instance.postNotification("BBClosePopupNotification");
	}

	public void markPanel()
	{
		panelToPop.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
}
