/*
 * Keeps a table of collected counts keyed by game ID, builds item and image achievements from the
 * game book, and decides when each achievement is gained. Pickups and dice rolls raise counts
 * through incrementItem, and then checkItemAchievements asks each item achievement whether the
 * counts satisfy it. gainAchievement records a gain by adding one under both the achievement's id
 * key and its gameID, can queue a popup, and saves the whole table as JSON. The didLoadItems and
 * didLoad flags make loading happen once, so the instance getter and Start can both call the
 * loaders in either order. hasGainedAchievement reads the same table unless testMode or
 * screenshotMode overrides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class BBAchievementController : MonoBehaviour {
	bool didLoad;
	bool didLoadItems;

	public bool testMode;
	public bool screenshotMode;

	
	public BBBook theBook;

	List<BBAchievement> itemAchievements = new List<BBAchievement>();
	List<BBAchievement> imageAchievements = new List<BBAchievement>();
	
	bool authenticatedLocalPlayer;
	
	/// <summary>
	/// The getter finds the scene object on first access and loads items and achievements before
	/// returning it. If no object is found it logs and returns null without caching anything, so
	/// the next access searches again.
	/// </summary>
	static BBAchievementController sharedInstance = null;
	public static BBAchievementController instance	{
		get {
			if( sharedInstance == null ) {
				sharedInstance = FindObjectOfType( typeof(BBAchievementController) ) as BBAchievementController;
 
				// still null?
				if( sharedInstance == null ) {
					Debug.Log( "Could not locate a BBAchievementController object. You have to have exactly one BBAchievementController in the scene." );
					return null;
				}
				sharedInstance.loadItems();
				sharedInstance.loadAchievements();
			}
			return sharedInstance;
		}
	}
	
	
	/// <summary>
	/// Maps a game ID string to a boxed int count. The same table holds picked-up items and
	/// gained-achievement markers, and it is saved and loaded as one unit.
	/// </summary>
	Hashtable allItemsCollected = new Hashtable();

	

	public void Start() {
		loadItems();
		loadAchievements();
		// The method of the same name further down saves the counts when this notification
		// arrives.
		BBNotificationServer.instance.addObserver( this.gameObject , "BBGameSaveNotification" );
	}


	
	/// <summary>
	/// Only level index 1 starts sign-in, half a second later. Invoke finds startGamecenter by
	/// name, so renaming that method silently stops the call.
	/// </summary>
	void OnLevelWasLoaded( int level ) {
		if( level != 1 )
			return;
		Invoke( "startGamecenter" , 0.5f );
		
		
	}

	/// <summary>
	/// Signs the local player in, then checks the saved counts for achievements.
	/// </summary>
	void startGamecenter() {
		// The initial check runs whether or not sign-in succeeded. The result is only stored in
		// authenticatedLocalPlayer.
		Social.localUser.Authenticate( ( bool success ) => {
			authenticatedLocalPlayer = success;
			initialCheckForAchievements();
		} );
	}

	public void initialCheckForAchievements() {
		checkItemAchievements(null);
	}

	/// <summary>
	/// Clears both lists and resets didLoad and theBook, so loadAchievements looks the book up
	/// again from the config prefix. Collected counts are left untouched.
	/// </summary>
	public void reloadAchievements()	{
		itemAchievements.Clear();
		imageAchievements.Clear();
		didLoad = false;
		theBook = null;
		loadAchievements();
	}

	public float achievementSpriteScaleFactor = 0.5f;

	public void loadAchievements() {
		if( didLoad == true )
			return;
		
		didLoad = true;
		
		// The book is looked up only when none is assigned, using the "gamebookPrefix" config
		// string as its name.
		if( theBook == null ) {
			string bookNamePrefix = BBConfigManager.instance.stringForKey( "gamebookPrefix" );
			theBook = BBGameController.bookWithName( bookNamePrefix );
		}


		
		string listOfImageNames = string.Empty;
		
		ArrayList achievementArray = theBook.gameObjectsOfType( "achievement" );
		
		foreach( Hashtable achievementInfo in achievementArray ) {
			
			BBAchievement theAchievement = new BBAchievement( achievementInfo );
			itemAchievements.Add( theAchievement );
		}

		
		ArrayList imageAchievementArray = theBook.gameObjectsOfType( "imageAchievement" );
		foreach( Hashtable imageAchievementInfo in imageAchievementArray ) {
			
			BBAchievement theAchievement = new BBAchievement( imageAchievementInfo );
			imageAchievements.Add( theAchievement );
			
			listOfImageNames += ",\"" + theAchievement.gameID + "\"";
			
			
			
		}
		
		

	}

	/// <summary>
	/// Three or more sixes in one roll gain the lucky achievement, and three or more ones gain the
	/// unlucky one. For example, results 6,6,6,2 gives sixCount 3.
	/// </summary>
	public void diceDidRollWithResults( ArrayList results ) {
		string luckyRollerAchievementID = BBConfigManager.instance.stringForKey( "luckyRollerAchievementGameID" );
		string unluckyRollerAchievementID = BBConfigManager.instance.stringForKey( "unluckyRollerAchievementGameID" );
		
		if( hasGainedAchievement( luckyRollerAchievementID ) && hasGainedAchievement( unluckyRollerAchievementID ) )
			return;
		int sixCount = 0;
		int oneCount = 0;
		// Each element is unboxed to int, so results must hold only ints or the loop throws.
		foreach( int eachResult in results ) {
			if( eachResult == 6 )
				sixCount++;
			if( eachResult == 1 )
				oneCount++;
		}
		
		if( sixCount > 2 )
			gainAchievementWithID( luckyRollerAchievementID , true );
		if( oneCount > 2 )
			gainAchievementWithID( unluckyRollerAchievementID , true );
	}

	public void didPickup( BBInventoryItem pickupItem , BBCharacter character ) {
		incrementItem( pickupItem.gameID , pickupItem.quantity );
		checkItemAchievements(character);
	}

	public void incrementItem( string gameID , int quantity ) {

		// A new ID stores the quantity as given, and a known ID adds to it. For example, "key"
		// picked up as 2 and then as 3 ends at 5.
		if( allItemsCollected.ContainsKey( gameID ) == false ) {
			allItemsCollected[ gameID ] = quantity;
			return;
		}
			
		// The cast needs a boxed int. loadItems converts the decoded JSON values with
		// intFromHashObject so that this cast holds after a reload.
		int currentQuantity = (int)allItemsCollected[ gameID ];
		currentQuantity += quantity;
		allItemsCollected[ gameID ] = currentQuantity;


	}

	public void saveItems() {
		BBSystemHelper.saveStringToFile( BBJSONParser.JsonEncode( allItemsCollected ) , filepath() );
	}

	public void loadItems() {
		if( didLoadItems == true )
			return;
		didLoadItems = true;
		
		string allItemData = BBSystemHelper.stringWithContentsOfFile( filepath() );
		
		// With no saved file the table stays empty, and the flag is already set, so a later call
		// will not retry.
		if( allItemData == null )
			return;
		
		Hashtable theHash = (Hashtable)BBJSONParser.JsonDecode( allItemData );
		
		foreach( string key in theHash.Keys ) {
			allItemsCollected[ key ] = BBSystemHelper.intFromHashObject( theHash[ key ] );
		}

	}
	
	
	
	public List<BBAchievement> imageAchievementList() {
		return imageAchievements;
	}

	public List<BBAchievement> itemAchievementList() {
		// When autoSortAchievements is on, the stored list itself is returned in book order, not a
		// copy.
		if( BBConfigManager.instance.boolForKey( "autoSortAchievements" ) )
			return itemAchievements;

		List<BBAchievement> sortedItemAchievements = new List<BBAchievement>();


		string achievementOrder = BBConfigManager.instance.stringForKey( "achievementOrder" );

		// Splits on the ',' character with no trimming, so an ID with spaces around it matches
		// nothing and is dropped. IDs left out of the order are omitted, and a repeated ID appears
		// twice. Image achievement IDs also resolve, because achievementWithGameID searches both
		// lists.
		string[] ourIDs = achievementOrder.Split( ","[ 0 ] );


		foreach( string eachID in ourIDs ) {

			BBAchievement theAchievement = achievementWithGameID( eachID );
			
			if( theAchievement != null )
				sortedItemAchievements.Add( theAchievement );
		}
		return sortedItemAchievements;
	}

	public string filepath() {
		string filename = "allItemsWithCountsUNITY";
		string path = BBSystemHelper.documentsDirectory();
		
		// Joins the directory and the fixed file name by plain concatenation, with no separator
		// added.
		return path + filename;
	}
	
	public void checkItemAchievements( BBCharacter character ) {
		foreach( BBAchievement eachAchievement in itemAchievements ) {
			

			
			// Achievements already gained are filtered out inside gainAchievement, so this loop
			// may call it for them again without effect.
			if( !eachAchievement.didGainAchievement( allItemsCollected ) )
				continue;
			gainAchievement( eachAchievement , true , character );
		}
	}
	
	public void gainAchievement( BBAchievement achievementToGain , bool doShowPopup , BBCharacter character ) {
		
		// The gained test keys on idKeyWithAchievement. The next two increments set that key and
		// the plain gameID, so either form of lookup then reports the achievement as gained.
		if( hasGainedAchievement( BBAchievement.idKeyWithAchievement( achievementToGain ) ) )
			return;

		incrementItem( BBAchievement.idKeyWithAchievement( achievementToGain ) , 1 );
		incrementItem( achievementToGain.gameID , 1 );
		
		if( doShowPopup )
			BBAchievementPopup.popupWithAchievement( achievementToGain.gameID );

		// Every new gain writes the counts file straight away.
		BBGameSaveNotification();
	}
	
	
	/// <summary>
	/// The first image achievement whose imageRequired equals the name is gained without a popup.
	/// Item achievements are then re-checked, since the new counts may unlock some. The re-check
	/// also runs when nothing matches.
	/// </summary>
	public void gainAchievementWithImage( string imageName ) {
		foreach( BBAchievement eachAchievement in imageAchievements ) {
			
			if( eachAchievement.imageRequired != imageName )
				continue;
			gainAchievement( eachAchievement , false , null );
			checkItemAchievements(null);
			return;
		}

		checkItemAchievements(null);
	}
	
	public int itemCount( string gameID ) {
		if( allItemsCollected.ContainsKey( gameID ) == false )
			return 0;
		
		return (int)allItemsCollected[ gameID ];
	}

	/// <summary>
	/// Same as the image-name variant, but it matches on gameID.
	/// </summary>
	public void gainImageAchievementWithID( string imageID ) {
		foreach( BBAchievement eachAchievement in imageAchievements ) {
			
			if( eachAchievement.gameID != imageID )
				continue;
			gainAchievement( eachAchievement , false , null );
			checkItemAchievements(null);
			return;
		}
		
		checkItemAchievements(null);
	}
	
	public void BBGameSaveNotification() {
		saveItems();
	}
	
	public bool hasGainedAchievement( BBAchievement achievement ) {
		return hasGainedAchievement( BBAchievement.idKeyWithAchievement( achievement ) );
	}
	
	public bool hasGainedAchievement( string gameID ) {	
		// testMode reports every achievement as gained.
		if( testMode == true )
			return true;

		if( screenshotMode == true ) {

			// Random.value lies in [0,1], so each call in screenshot mode answers true about 60%
			// of the time, and repeated calls can disagree.
			if( Random.value > 0.4f )
				return true;

			return false;



		}

		
		if( allItemsCollected.ContainsKey( gameID ) == false )
			return false;
		
		int count = (int)allItemsCollected[ gameID ];
		
		// A present key counts as gained only when its count is positive. A stored zero reads as
		// not gained.
		if( count > 0 )
			return true;
		
		return false;
	}
	
	public void gainAchievementWithID( string achievementID , bool doShowPopup ) {
		// Only item achievements are searched, so an ID that belongs only to an image achievement,
		// or an unknown ID, does nothing.
		foreach( BBAchievement eachAchievement in itemAchievements ) {
			if( eachAchievement.gameID != achievementID )
				continue;
			gainAchievement( eachAchievement , doShowPopup , null );
			return;
		}
		
		return;
	}



	/// <summary>
	/// Item achievements are searched before image achievements, and the first gameID match wins.
	/// It returns null when neither list has the ID.
	/// </summary>
	public BBAchievement achievementWithGameID( string gameID ) {
		foreach( BBAchievement eachAchievement in itemAchievements ) {
			if( eachAchievement.gameID != gameID )
				continue;
			
			return eachAchievement;
		}
		
		foreach( BBAchievement eachAchievement in imageAchievements ) {
			if( eachAchievement.gameID != gameID )
				continue;
			
			return eachAchievement;
		}
		
		return null;
	}
}
