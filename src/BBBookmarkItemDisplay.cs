/*
 * Displays one bookmark row with a save name and, when pressed, asks for confirmation through the
 * shared popup panel. On yes it closes settings and starts a fade whose first action loads the
 * save, clears the image cache, reflows the layout to the loaded section and flips the page; the
 * second action turns the fader camera off.
 */
using UnityEngine;

public class BBBookmarkItemDisplay : MonoBehaviour
{
	public string bookmarkName;
	public UILabel label;
	public BBSimpleFader theFader;
	
	public BBBookmarkItemDisplay ()
	{
	}

	public void setBookmark( string name )
	{
		label.text = name;
		bookmarkName = name;
	}
	
	void buttonDidPress()
	{
		string popupContents = BBConfigManager.instance.stringForKey( "use item" );
		// The "<insert>" placeholder in the configured text is replaced with this bookmark's name.
		popupContents = popupContents.Replace( "<insert>", bookmarkName );
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupContents );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "use item yes" ) );
		// Buttons call methods by name on this object, so button 0 runs doUseBookmark.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "doUseBookmark", this.gameObject );
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 1, BBConfigManager.instance.stringForKey( "use item no" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, "nop", this.gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();		
	}
	
	public void doUseBookmark()
	{
		BBNotificationServer.instance.postNotification( "BBCloseSettingsNotification" );
		System.Action loadBookmark = delegate() {
			BBNotificationServer.instance.postNotification( "BBSlideOutBookmark" );
			BBGameController.instance.loadSavedGame( bookmarkName );
			BBMasterLayout ml = (BBMasterLayout)GameObject.FindObjectOfType( typeof(BBMasterLayout) );
			ml.imageManager.clearCache();
			ml.reflowWithSection( BBGameController.instance.section );
			ml.pageFlipper.doSectionChangeFlip( false );
		};
		
		// The fader is looked up by the object name "SimpleFader" each time, replacing any value
		// already in theFader.
		GameObject go = GameObject.Find( "SimpleFader" );
		theFader = go.GetComponent<BBSimpleFader>();
		
		System.Action hideFader = delegate () {
			theFader.turnOffCamera();
		};
		
		theFader.target = null;
		theFader.turnOnCamera();
		// loadBookmark is passed as the first action and hideFader as the second.
		theFader.fadeWithActions( loadBookmark, hideFader );
	}
	
	public void fadeOutComplete() { }
}
