/*
 * Scene singleton holding three flags, all reset to false in Start, so values set in the inspector
 * do not carry into play.
 */
using UnityEngine;

public class BBScreenShotController : MonoBehaviour {
	
	public bool showAllAchievements;
	public bool showRandomAchievements;
	public bool pauseCombat;
	
	
	static BBScreenShotController sharedInstance = null;
	/// <summary>
	/// Finds the scene object on first access and logs when none exists. A null result is returned
	/// and searched for again on the next access.
	/// </summary>
	public static BBScreenShotController instance	{
		get {
			if( sharedInstance == null )
				sharedInstance = FindObjectOfType( typeof(BBScreenShotController) ) as BBScreenShotController;
			
			// still null?
			if( sharedInstance == null ) {
				Debug.Log( "Could not locate a BBScreenShotController object. You have to have exactly one BBScreenShotController in the scene." );
			}
			
			return sharedInstance;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		showAllAchievements = false;
		showRandomAchievements = false;
		pauseCombat = false;
	}
	
}
