/*
 * Keeps the index of named saves as a JSON array in the savegameNamesUNITY file and writes each
 * save's content through BBSavedGame. Autosave and numbered back-step saves share that index, but
 * saveGameNames hides them and leaves only player bookmarks. The pool of unused bookmarks is a
 * separate count in PlayerPrefs. Saving moves the bookmark items a character holds into the pool,
 * and placing a bookmark takes one out.
 */
using UnityEngine;
using System.Collections;


public class BBSaveGamesController
{
    public ArrayList saveGames = new ArrayList();
    public ArrayList unusedBookmarks = new ArrayList();

    public BBSaveGamesController()
    {
        loadSavesFromDisk();
    }

    public void clearSaves()
    {
		saveGames.Clear();
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", 0);
    }

    /// <summary>
    /// Appends to the current list; a missing or empty file leaves it unchanged.
    /// </summary>
    public void loadSavesFromDisk()
    {
        string path = BBSystemHelper.documentsDirectory() + "savegameNamesUNITY";

        string savesInString = BBSystemHelper.stringWithContentsOfFile(path);

        if (savesInString == null)
        {
            return;
        }
        if (savesInString.Length < 1)
        {
            return;
        }

        ArrayList decoded = (ArrayList)BBJSONParser.JsonDecode(savesInString);

        foreach (string saveName in decoded)
        {
            this.saveGames.Add(saveName);
        }
    }

    public void writeSaveGameNamesToDisk()
    {
        string path = BBSystemHelper.documentsDirectory() + "savegameNamesUNITY";
        BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(saveGames),path);
    }

    public void writeBookmarksToDisk()
    {
		int totalNumber =  availableBookmarkCount();
		foreach(BBInventoryItem anItem in unusedBookmarks) {
			totalNumber += anItem.quantity;
		}
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", totalNumber );
    }

    public void autosaveCharacter(BBCharacter theCharacter)
    {
        autosaveCharacter(theCharacter, false);
    }

    public void autosaveCharacter(BBCharacter theCharacter, bool saveStep)
    {
        saveCharacterWithName(theCharacter, "BBAutosaveBookmarkNameKeyUNITY");

        if (saveStep)
        {
            // For the 'back' feature, save the step to disk as well 
            saveCharacterWithName(theCharacter, saveNameForBackStep(theCharacter.stepNumber()));
        }
    }

    public static string saveNameForBackStep(int step)
    {
        return "BBAutosaveBookmarkStep_" + step;
    }

    /// <summary>
    /// Adds the character's bookmark item quantities to the pool, so a pool of 2 and a held
    /// quantity of 3 store 5. With unlimited bookmarks the base is 10 instead of the stored pool.
    /// </summary>
    public void saveBookmarks(BBCharacter theCharacter)
    {
		int totalNumber =  availableBookmarkCount();
		foreach(BBInventoryItem anItem in theCharacter.bookmarks()) {
			totalNumber += anItem.quantity;
		}
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", totalNumber );
    }

    public void saveCharacterWithName(BBCharacter theCharacter, string saveName)
    {
        // The pool is updated before the character's bookmarks are cleared, so the cleared items
        // stay counted in the pool.
        saveBookmarks(theCharacter);
        theCharacter.clearBookmarks();

        // The constructor writes the character's file immediately.
        new BBSavedGame(theCharacter, saveName);
        // Removing first keeps each name once and moves it to the end, which loadLastBookmark
        // relies on for recency.
        saveGames.Remove(saveName); // remove first (not needed for unique datasets - is a hack)
        saveGames.Add(saveName);
        writeSaveGameNamesToDisk();

    }

    public BBCharacter loadAutosavedCharacter()
    {
        BBCharacter result = loadSavedCharacter("BBAutosaveBookmarkNameKeyUNITY");

        // Always return a brand new character if this results nil.
        if (result != null)
        {
            return result;
        }
        else
        {
            return brandNewCharacter();
        }
    }

    public BBCharacter brandNewCharacter()
    {
        // Clear all save games out completely
        clearSaves();

        return new BBCharacter();
    }

    public BBCharacter loadSavedCharacter(string saveName)
    {
        BBSavedGame savedGame = new BBSavedGame(saveName);

        BBCharacter theCharacter = savedGame.savedCharacter();

        if (theCharacter == null)
        {
            return brandNewCharacter();
        }
        return theCharacter;
    }

    public ArrayList saveGameNames()
    {

        ArrayList names = new ArrayList();

        foreach (string str in saveGames)
        {
            if (str == "BBAutosaveBookmarkNameKeyUNITY")
                continue;
            if (str.StartsWith("BBAutosaveBookmarkStep_"))
                continue;
            names.Add(str);
        }

        return names;
    }

    public int availableBookmarkCount()
    {
		// With unlimited bookmarks the count is fixed at 10. Without a current character it is 0;
		// otherwise it is the stored pool, defaulting to 0.
		if(BBConfigManager.instance.boolForKey("allowUnlimitedBookmarks")) {
        	return 10; // for the 'jam to death' feature
		}
		
		if(BBGameController.instance.character == null) {
			return 0;
		}
		if (BBGameController.instance.character.hasBookmarks())
        {
            return PlayerPrefs.GetInt("BBUnusedBookmarkCount",0);
        }
        return PlayerPrefs.GetInt("BBUnusedBookmarkCount",0);
    }

    public void useNextBookmarkForCharacter(BBCharacter theCharacter, int displayID)
    {
        // The check uses the game controller's current character, not theCharacter.
        if (!BBGameController.instance.character.hasBookmarks())  return;

		int totalNumber =  PlayerPrefs.GetInt("BBUnusedBookmarkCount",0);
		totalNumber--;
		if(totalNumber<0) {
			totalNumber = 0;
		}
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", totalNumber);

        // determine the name of that bookmark and save under it
        string bookmarkName = bookmarkNameForCharacter(theCharacter, displayID);
        saveCharacterWithName(theCharacter, bookmarkName);
    }

    /// <summary>
    /// Fills &lt;insert&gt; in the configured template with sectionID, so "Page &lt;insert&gt;" and
    /// 42 give "Page 42". Taken names get " #2", " #3" and so on. Once " #999" is also taken, the
    /// plain name is returned and saving under it replaces that save.
    /// </summary>
    private string bookmarkNameForCharacter(BBCharacter theCharacter, int sectionID)
    {
		string template = BBConfigManager.instance.stringForKey("bookmark name");
		template = template.Replace("<insert>",string.Empty + sectionID);

        string result = template;

        int count = 2;

        while(saveGames.Contains(result))
		{
            result = template + " #" + count;
			
            count++;
			if(count>1000) {
				return template; // all out of bookmarks bro!
			}
		}
        return result;
    }
}
