/*
 * Counts completed cloud downloads in PlayerPrefs and, on each completion, shows any configured
 * notice whose launch count matches. The notice names come from a comma-separated config list, and
 * each name is a prefix for the keys that give the popup's type, text, button labels and link.
 * Notices fill the shared popup panel, whose first button opens the link while the other buttons
 * do nothing themselves.
 */
using UnityEngine;

public class BBMainMenuPopupNotifier : MonoBehaviour {
	
	/// <summary>
	/// Holds the counter as it was read before this completion's increment, and checkNotice
	/// compares against this value.
	/// </summary>
	private int launchCount;
	
	// Use this for initialization
	void Start () {
	
		BBNotificationServer.instance.addObserver( gameObject, "BBCloudDownloadIsComplete" );
		
	}
	
	void BBCloudDownloadIsComplete(){
		Debug.Log("BBCloudDownloadIsComplete");
		// Example: on a fresh install the first completion reads 0 and stores 1, so notices
		// configured for launch count 0 show at that point.
		launchCount = PlayerPrefs.GetInt( "BBLaunchCounter", 0 );
		PlayerPrefs.SetInt( "BBLaunchCounter", launchCount + 1 );
		
		string roadBlockList = BBConfigManager.instance.stringForKey( "roadblock notices" );

		if( roadBlockList == null || roadBlockList.Length < 1 ) return;

		// Splits on the comma character; entries are not trimmed, so a space after a comma becomes
		// part of the prefix used to build keys.
		string[] roadblocks = roadBlockList.Split( new [] { "," [0] });
		
		foreach( string roadblock in roadblocks ){
			checkNotice( roadblock );
		}
	}
	
	public void checkNotice( string noticePrefix ){
		Debug.Log("checkNotice " + noticePrefix );
		// Matching is exact, so a notice shows only on the single completion whose pre-increment
		// count equals this value.
		int showNoticeAtLaunch = BBConfigManager.instance.intForKey( noticePrefix + " popup launch count" );
		
		if( showNoticeAtLaunch == launchCount ){
			popupNotice( noticePrefix );
		}
	}
	
	public void popupNotice( string noticePrefix ){
		
		string popupType = BBConfigManager.instance.stringForKey( noticePrefix + " popup type" );
		
		// Any popup type other than these two strings shows nothing.
		if( popupType == "now later never" ){
			
			string popupNotice = BBConfigManager.instance.stringForKey( noticePrefix + " popup notice" );
			
			string okNote = BBConfigManager.instance.stringForKey( noticePrefix + " popup ok" );
			string laterNote = BBConfigManager.instance.stringForKey( noticePrefix + " popup later" );
			string neverNote = BBConfigManager.instance.stringForKey( noticePrefix + " popup never" );
			string goURL = BBConfigManager.instance.stringForKey( noticePrefix + " popup url" );
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupNotice );
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 3;
			
			// The later and never actions below do nothing themselves; only the first button opens
			// the configured link.
			System.Action okAction = () =>{ Application.OpenURL( goURL ); };
			System.Action laterAction = () =>{ return; };
			System.Action neverAction = () =>{ return; };
			
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, okNote );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, okAction );
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 1, laterNote );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, laterAction );
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 2, neverNote );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 2, neverAction );
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			
		} else if( popupType == "ok cancel" ){
			
			string popupNotice = BBConfigManager.instance.stringForKey( noticePrefix + " popup notice" );
			
			string okNote = BBConfigManager.instance.stringForKey( noticePrefix + " popup ok" );
			string cancelNote = BBConfigManager.instance.stringForKey( noticePrefix + " popup cancel" );
			string goURL = BBConfigManager.instance.stringForKey( noticePrefix + " popup url" );
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupNotice );
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
			
			System.Action okAction = () =>{ Application.OpenURL( goURL ); };
			System.Action cancelAction = () =>{ return; };
			
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, okNote );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, okAction );
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 1, cancelNote );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, cancelAction );
			BBUIPopupPanel.sharedPopupPanel.showPopup();

		}
			
	}
}
