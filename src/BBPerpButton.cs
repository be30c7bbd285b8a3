/*
 * Button variant that first hands its achievementID to the detail panel. If the achievement is
 * gained it posts BBShowPerpDetail; otherwise it shows an "at large" popup built from the perpList
 * config entry with that gameID. It posts BBPlayBoxCheck in both cases.
 */
using System.Collections;
using UnityEngine;

public class BBPerpButton : BBAchievementButton {
	
	public BBPerpDetail detail;
	
	public override void OnClick () {
		
		detail.perpID = achievementID;
		
		if( BBAchievementController.instance.hasGainedAchievement( achievementID ) == true ) {
			BBNotificationServer.instance.postNotification( "BBShowPerpDetail" );
		}
		
		else {
			
			string toDisplay = "Status: At Large";
			ArrayList perps = BBConfigManager.instance.arrayListForKey( "perpList" );
			// The loop does not stop at a match, so the last matching entry wins. If nothing
			// matches, the default text is shown.
			foreach( string eachPerpKey in perps ) {
				Hashtable eachPerp = BBConfigManager.instance.hashtableForKey( eachPerpKey );
				
				string gameID = eachPerp[ "gameID" ] as string;
				
				
				if( gameID == achievementID ) {
					toDisplay = string.Empty + eachPerp[ "name" ] + "\nSTATUS: AT LARGE.";
					
				}
				
			}
			
			GameObject popupObject = GameObject.Find( "BBAchievementPopup" );


			BBAchievementPopup popup = popupObject.GetComponent<BBAchievementPopup>();
			
			popup.popupWithPerpInfo( toDisplay );
			
		}
		
		BBNotificationServer.instance.postNotification( "BBPlayBoxCheck" );
	}
}
