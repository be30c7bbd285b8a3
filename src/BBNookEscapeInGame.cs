/*
 * Decides what the back button does and tracks popup and combat state from notifications. It
 * listens for the back button only when alwaysEscape is set or config allows it. A press closes an
 * open non-combat popup, asks to quit on the main menu, or otherwise jumps to a configured section
 * or sends doTouchUp to this object.
 */
using UnityEngine;

public class BBNookEscapeInGame : MonoBehaviour {
	
	public bool alwaysEscape;
	public bool isMainMenu;
	
	public bool isPopup;
	public bool isCombat;
	
	// Use this for initialization
	void Start () {
	
		if( alwaysEscape || BBConfigManager.instance.canUseBackButton ){
			BBNotificationServer.instance.addObserver(gameObject, "BBEscButtonPressed");
		}
		
		BBNotificationServer.instance.addObserver(gameObject, "BBClosePopupNotification");
		BBNotificationServer.instance.addObserver(gameObject, "BBOpenPopupNotification");
		
		BBNotificationServer.instance.addObserver(gameObject, "BBOpenCombatNotification");
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseCombatNotification");
		
	}
	
	public void BBOpenCombatNotification(){
		Debug.Log("BBOpenCombatNotification");
		// Combat also counts as a popup, but the isCombat check in BBEscButtonPressed keeps a back
		// press from closing it.
		isPopup = true;
		isCombat = true;
	}
	
	public void BBCloseCombatNotification(){
		isCombat = false;
		isPopup = false;
	}
	
	public void BBOpenPopupNotification(){
		isPopup = true;
	}
	
	public void BBClosePopupNotification(){
		isPopup = false;
	}
	
	public void BBEscButtonPressed(){
		
		if( isPopup && ! isCombat ){
			
			// Closing the popup posts the close-popup notification this object listens for, clearing
			// isPopup.
			BBUIPopupPanel.sharedPopupPanel.unNameButtons();
			BBUIPopupPanel.sharedPopupPanel.unpop();
			// Also posts the close-settings and reset-dice notifications so their listeners
			// respond along with the popup closing.
			BBNotificationServer.instance.postNotification( "BBCloseSettingsNotification" );
			BBNotificationServer.instance.postNotification( "BBResetDiceNotification" );
			
		} else if( isMainMenu ){
			
			mainMenuEscape();
			
		} else {
			int escSection = BBConfigManager.instance.intForKey("back button section");
			// A section number of zero or less means there is no configured target, so the press
			// falls through to doTouchUp.
			if( escSection > 0 ){
				
				BBMasterLayout layout = (GameObject.FindGameObjectWithTag("masterLayout").GetComponent("BBMasterLayout")) as BBMasterLayout;
				layout.linkActionTo( escSection );
				
				return;
			}
		
			gameObject.SendMessage("doTouchUp",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void mainMenuEscape(){
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("unity quit note"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("unity quit note yes"));
		// Button actions are method names sent to this object; the yes button calls doQuit.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "doQuit", gameObject );
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("unity quit note no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, "nop", gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void doQuit(){
		Application.Quit();
	}
}
