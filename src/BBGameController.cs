/*
 * Runs the gamebook session and survives scene loads. It caches loaded books under a
 * language-prefixed name, holds the current book, character and section, and moves the character
 * between sections. Saving goes through a BBSaveGamesController created in Awake, and pause and
 * quit post a save notification that leads to an autosave. restartBook shows the required order:
 * load the book first, since changeSection does nothing without one, then reset the character,
 * then enter section 1 and autosave.
 */
using System.Collections;
using UnityEngine;

public class BBGameController : MonoBehaviour
{
    private static BBGameController sharedInstance = null;

    public string bookName;
    public Hashtable books = new Hashtable();

    public bool nonGameBook = false;
    public BBBook book;
    public BBCharacter character;
    public BBSection section;
    public BBSaveGamesController saveGameController;

    // Singleton
    public static BBGameController instance {
        get {
            if( sharedInstance == null ) {
                sharedInstance = (BBGameController)FindObjectOfType( typeof(BBGameController) );
                if( sharedInstance == null ) {
                    Debug.Log( "Could not locate a BBGameController object. You have to have exactly one BBGameController in the scene." );
                }
            }
            return sharedInstance;
        }
    }

    // Profiling methods
    public float lastMarkerTime;
    /// <summary>
    /// The reset clears the in-memory saves and creates a new character before section 1 applies
    /// its effects, and the final autoSave also writes a back step.
    /// </summary>
    public void restartBook(  ) {
        loadMainBook(  );
        resetCharacter(  );
        character.pickupItemWithID( "CharacterFullyCreated", 1 );
        changeSection( 1 );		
        autoSave( );
    }

    /// <summary>
    /// Logs the time since the previous mark, printing gaps under 0.1 ms as 0, then starts the next
    /// interval. The printed marker is the time of the previous mark.
    /// </summary>
    public void profileMark(string name) {
        float timeDiff = Time.realtimeSinceStartup-lastMarkerTime;
        if(timeDiff<0.0001) {
            timeDiff = 0;
        }
        Debug.Log("mark:"+lastMarkerTime + "==>"+timeDiff + " -> " + name );

        lastMarkerTime = Time.realtimeSinceStartup;
    }


    void OnApplicationQuit()
    {
        BBNotificationServer.instance.postNotification("BBGameSaveNotification");
    }
    
    /// <summary>
    /// Posts on both pausing and resuming, because paused is not checked.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        BBNotificationServer.instance.postNotification("BBGameSaveNotification");
    }
	
	// Cache functions
	
	public static void clearCache() {
		BBGameController controller = BBGameController.instance;
		controller.books.Clear();
	}
	
	public static void loadMainBook() {
		Debug.Log ("LOAD MAIN BOOK -------------------------------------------->");
		BBBook b = BBGameController.bookWithName(BBConfigManager.instance.stringForKey("gamebookPrefix"));
		BBGameController.instance.book = b;
		BBGameController.instance.nonGameBook = false;
	}
	
	/// <summary>
	/// Always builds a fresh BBBook under the same language-prefixed key and overwrites the cache
	/// entry. The book field keeps its old value until loadMainBook reads the new entry.
	/// </summary>
	public static void reloadMainBook() {
		Debug.Log ("RELOAD MAIN BOOK -------------------------------------------->");
		BBGameController controller = BBGameController.instance;
		string userPrefLanguage = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(userPrefLanguage!="en") {
			controller.bookName = userPrefLanguage + "_" + BBConfigManager.instance.stringForKey("gamebookPrefix");
		} else {
			controller.bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
		}
		BBBook book = new BBBook(controller.bookName);
		Debug.Log("cacheing book as "+ controller.bookName );
		controller.books[controller.bookName] = book;
	}
	
	/// <summary>
	/// Prefixes the stored language unless it is English, so language fr and name gamebook give the
	/// key fr_gamebook, and stores that key in bookName as a side effect. A key not yet cached
	/// constructs and caches a new BBBook; after clearCache the next call loads again.
	/// </summary>
	public static BBBook bookWithName(string bookName) {
		BBGameController controller = BBGameController.instance;
		string userPrefLanguage = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(userPrefLanguage!="en") {
			instance.bookName = userPrefLanguage + "_" + bookName;
		} else {
			instance.bookName = bookName;
		}
		if(!controller.books.ContainsKey(controller.bookName)) {
			Debug.Log("CANNOT FIND BOOK IN CACHE. LOADING NEW ONE. "+BBGameController.instance.bookName);
			BBBook book = new BBBook(BBGameController.instance.bookName);
			controller.books[BBGameController.instance.bookName] = book;
		} else {
			Debug.Log("BOOK IS CACHED, RETURNING CACHED VERSION.");
		}
		return controller.books[BBGameController.instance.bookName] as BBBook;
	}

    void Start()
    {
        checkForOldCharacters();
    }

    void Awake()
    {
        // Keeps this controller, its book cache and its character alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // Create the save games controller, will also cause save games to be loaded from disk.
        saveGameController = new BBSaveGamesController();
        // Register for event to save when we pause or quit
        BBNotificationServer.instance.addObserver(gameObject, "BBGameSaveNotification");
    }

    /// <summary>
    /// Posted on pause and quit; a book that is not a game, or no character yet, has nothing to keep.
    /// </summary>
    public void BBGameSaveNotification()
    {
        if (nonGameBook || character == null) return;
        autoSave();
    }




    public void checkForOldCharacters()
    {
        // The old engine kept its saves as one JSON object, save name to entry, in "savegames".
        if (PlayerPrefs.HasKey("BBHasRescuedCharacters")) return;
        // Runs until the flag is set. createNewCharacterSaveFromRaw sets it before anything else,
        // so an absent, empty or failing conversion is not retried.
        createNewCharacterSaveFromRaw(BBSystemHelper.stringWithContentsOfFile(BBSystemHelper.documentsDirectory() + "savegames"));
    }


    public void createNewCharacterSaveFromRaw(string raw)
    {
        // set the key that we have rescued from an old game.
		PlayerPrefs.SetString("BBHasRescuedCharacters", "YES");
        
        // raw is nil in the case that there was not an old game
        if (raw == null || raw.Length == 0) return;
        
        // load up old dict
        BBBook gameBook = bookWithName(BBConfigManager.instance.stringForKey("gamebookPrefix"));
		Hashtable oldSaves = (Hashtable)BBJSONParser.JsonDecode(raw);
		// Each old entry becomes a character bound to the main game book. The old autosave key
		// becomes the new autosave, with no back step, and every other key is kept as its save
		// name.
		foreach (string k in oldSaves.Keys)
		{
			// Save in the character format converts the old game saved character to one of the new saved 
			// characters
            Hashtable info = oldSaves[k] as Hashtable;
            BBCharacter c = new BBCharacter();
            c.book = gameBook;
            c.loadFromOldEngineFile(info);
			if (k == "BBAutosaveBookmarkNameKey")
            {
                saveGameController.autosaveCharacter(c);
            }
            else
            {
                saveGameController.saveCharacterWithName(c, k);
            }
		}
    }



    public void loadCharacter()
    {
        Debug.Log("save game controller: " + saveGameController);
        // The result is never null: a missing or empty autosave yields a brand new character,
        // which also clears the in-memory save list.
        character = saveGameController.loadAutosavedCharacter();
    }

    public bool hasPlacedBookmarks()
    {
        ArrayList saves = saveGameController.saveGameNames();
        if (saves.Count > 0)
        {
            return true;
        }
        return false;
    }

    public void loadLastBookmark()
    {
        ArrayList saves = saveGameController.saveGameNames();
        // Takes the last name in save order. Saving a name moves it to the end, so this is the
        // most recently written bookmark. With no bookmarks the index is -1 and this throws, so
        // check hasPlacedBookmarks first.
        loadSavedGame(saves[saves.Count - 1] as string);
    }

    public void loadSavedGame(string theName)
    {
        // If no file exists under theName, a brand new character comes back and the save list is
        // cleared.
        character = saveGameController.loadSavedCharacter(theName);
        loadCurrentCharacterSection();
    }


    public void loadCurrentCharacterSection()
    {
        if (character == null) loadCharacter();
        if (nonGameBook)
        {
            changeSection(1);
            return;
        }
        // Restores the stored section without modifyWithSection, so the section's effects are not
        // applied a second time.
        changeSection(character.currentSectionID, false);
    }

    public void goBackOneStep()
    {
        // At step 5 the save for step 4 is loaded; at step 1 or lower nothing happens. The
        // reloaded character is purged of temporary items and autosaved without a step, so no step
        // file is rewritten.
        int stepNumber = character.stepNumber();
        if (stepNumber > 1)
        {
            string stepName = BBSaveGamesController.saveNameForBackStep(stepNumber - 1);
            loadSavedGame(stepName);
            character.purgeTemporaryItems(0);
            saveGameController.autosaveCharacter(character);
        }
    }


    public void autoSave(bool saveStep)
    {
        saveGameController.autosaveCharacter(character, saveStep);
        BBAchievementController.instance.saveItems();
    }

    public void autoSave()
    {
        autoSave(true);
    }

    public void resetCharacter()
    {
        character = new BBCharacter();
        // clearSaves empties only the in-memory name list and the bookmark count; the names file
        // changes at the next save.
        saveGameController.clearSaves();
        loadCurrentCharacterSection();
    }

    public bool deadPlayer()
    {
        return character.isDead();
    }

    //******* L A Y O U T    E N G I N E *********//
    // send to a different piece of the book
    public void changeSection(int newSectionNumber)
    {
        changeSection(newSectionNumber, true);
    }



    public void changeSection(int newSectionNumber, bool doModifyCharacter)
    {
        // The book is attached before the null check, so the character follows the current book
        // even when nothing else happens.
        character.book = book;
        if (book == null)
        {
            return;
        }
        // Section -1 means death. For game books with modification enabled, the character dies and
        // is autosaved, and no section is loaded.
        if (newSectionNumber == -1)
        {
            if (doModifyCharacter && !nonGameBook)
            {
                character.die();
                autoSave();
            }
            return;
        }
        section = book.sectionWithID(newSectionNumber);
        if (doModifyCharacter && !nonGameBook)
        {
            character.modifyWithSection(section);
        }
    }

}
