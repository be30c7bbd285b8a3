/*
 * After late load, assigns achievements to every BBAchievementButton in the scene. Buttons with a
 * preset achievementID keep it. Blank buttons take, in order, the controller's item list with the
 * preset IDs removed, and any buttons left over are cleared and hidden. Enabling the object
 * broadcasts updateDisplay to refresh its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBAchievementViewController : MonoBehaviour {
	
	ArrayList achievementSprites = new ArrayList();
	

	
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad( gameObject );
	}



	
	public void lateLoad() {	
		achievementSprites.AddRange(FindObjectsOfType( typeof( BBAchievementButton ) ));
		
		List<BBAchievement> achievementArrayList = new List<BBAchievement>();
		achievementArrayList.AddRange( BBAchievementController.instance.itemAchievementList() );
		
		
		foreach( BBAchievementButton eachSprite in achievementSprites ) {
			
			if( eachSprite.achievementID == null )
				continue;
			
			if( eachSprite.achievementID == string.Empty )
				continue;
			
			BBAchievement alreadySetAchievement = BBAchievementController.instance.achievementWithGameID( eachSprite.achievementID );
			
			// An unknown preset ID gives null here, and removing null leaves the list unchanged.
			achievementArrayList.Remove( alreadySetAchievement );


		}
		
		int count = 0;
		
		foreach( BBAchievementButton eachSprite in achievementSprites ) {
			
			if( ( eachSprite.achievementID != null ) && ( eachSprite.achievementID != string.Empty ) ) {
				eachSprite.updateDisplay();
				continue;
			}
			
			// For example, five buttons with two preset and an item list of four leave two
			// achievements. The first two blank buttons found take them and the third is hidden.
			// Which buttons count as first follows the order FindObjectsOfType returns.
			if( achievementArrayList.Count > count ) {
				
				eachSprite.achievementID = achievementArrayList[ count ].gameID;
				eachSprite.updateDisplay();
				count++;
				continue;
			}
			eachSprite.achievementID = string.Empty;
			eachSprite.updateDisplay();
			eachSprite.gameObject.SetActive(false);
		}
	}


	void OnEnable() {
		gameObject.BroadcastMessage( "updateDisplay" , SendMessageOptions.DontRequireReceiver );
	}

}
