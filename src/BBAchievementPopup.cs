/*
 * Shows achievement notices one at a time from a first-in-first-out queue of game IDs. The static
 * popupWithAchievement finds the object named "BBAchievementPopup", which Awake assigns, adds the
 * ID to the queue, and starts the queue unless a notice is already up. Each notice starts
 * checkUnpop, which closes it after about four seconds if it is still the current one. unPop then
 * schedules the next queued ID half a second later. isPopped and currentlyPopped are the shared
 * state that keeps these steps in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBAchievementPopup : MonoBehaviour {
	
	public UILabel achievementLabel;
	
	bool isPopped;
	
	ArrayList achievementQueue = new ArrayList();
	
	public AudioClip achieveFX;

	public string contentKey = "achievement gained";
	
	string currentlyPopped= string.Empty;

	
	public static void popupWithAchievement( string achievementID ) {
		GameObject popupObject = GameObject.Find( "BBAchievementPopup" );
		if( popupObject == null )
		{
			Debug.Log( "This should not be happening: " + achievementID );
			return;
		}
		
		BBAchievementPopup popup = popupObject.GetComponent<BBAchievementPopup>();
		
		popup.addAchievementToQueue( achievementID );
		
		popup.startPopQueue();
	}
	
	
	
	void Awake() {
		name = "BBAchievementPopup";
	}

	void test() {
		popupWithAchievement( "105EliteZombieKiller" );
		popupWithAchievement( "113BirthdayWarlock" );
		popupWithAchievement( "117PhoneJacker" );
	}
	
	public void addAchievementToQueue( string achievementID ) {
		achievementQueue.Add( achievementID );
	}
	
	public void popupWithAchievementID( string achievementID ) {
		BBAchievement theAchievement = BBAchievementController.instance.achievementWithGameID( achievementID );
		if( theAchievement == null )
		{
			Debug.Log( "cannot find achievement! " + achievementID );
			// Nothing is shown, so the queue moves straight on.
			isPopped = false;
			popNextAchievement();
			return;
		}
		// The config text under contentKey has "<insert>" replaced by the achievement's
		// description.
		string content = BBConfigManager.instance.stringForKey( contentKey ).Replace( "<insert>" , theAchievement.description );
		achievementLabel.text = content;
		currentlyPopped = achievementID;
		
		BBPopupper.lerpPop( transform );
		
		StartCoroutine( checkUnpop( achievementID ) );


		GameObject soundFXObject = GameObject.Find( "SoundFX" );
		if( soundFXObject != null )
			soundFXObject.SendMessage( "BBPlayAchievementGained" , achieveFX , SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Perp info skips the queue and uses the content string itself as the currentlyPopped key for
	/// its close timer.
	/// </summary>
	public void popupWithPerpInfo( string content ) {
		achievementLabel.text = content;
		currentlyPopped = content;
		
		isPopped = true;
		
		BBPopupper.lerpPop( transform );
		
		StartCoroutine( checkUnpop( content ) );
	}
	
	public void startPopQueue() {
		
		if( isPopped == true )
			return;
		popNextAchievement();
	}
	
	public void popNextAchievement() {
		if( achievementQueue.Count == 0 )
			return;
		
		isPopped = true;
		
		string achievementID = achievementQueue[ 0 ] as string;
		achievementQueue.RemoveAt( 0 );
		
		popupWithAchievementID( achievementID );
	}
	
	public void unPop() {
		if( isPopped == false )
			return;
		BBPopupper.lerpUnpop( transform );
		
		// isPopped stays true while entries remain, so startPopQueue cannot open a second notice
		// during the half-second gap. The delayed call finds popNextAchievement by name.
		if( achievementQueue.Count == 0 )
			isPopped = false;
		else
			Invoke( "popNextAchievement" , 0.5f );
	}
	
	/// <summary>
	/// Checks every 0.25 s for 4 s, which is sixteen checks. It stops early once a different notice
	/// has replaced currentlyPopped, so an older timer never closes a newer notice.
	/// </summary>
	IEnumerator checkUnpop( string achievementToUnpop ) {
		float checkUnpopTime = 4f;
		
		while( checkUnpopTime > 0f ) {
			
			if( achievementToUnpop != currentlyPopped )
				yield break;
			
			yield return new WaitForSeconds( 0.25f );
			checkUnpopTime -= 0.25f;
		}
		
		if( achievementToUnpop == currentlyPopped )
			unPop();
	}
}
