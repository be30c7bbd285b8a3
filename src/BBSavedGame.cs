using System.Collections;
using UnityEngine;

/// <summary>
/// A named save stored as one JSON file per name; it holds a character in memory only until it is
/// written or after it is read.
/// </summary>
public class BBSavedGame
{
	public string saveName;
    // might not be set if the saved game is not in cache but just a reference
    BBCharacter character;

    // create a reference to a saved game
    public BBSavedGame(string saveGameName)
    {
        saveName = saveGameName;
        character = null;
    }

    // create a saved game with content which will also be written to disk
    public BBSavedGame(BBCharacter aCharacter, string saveGameName)
    {
        saveName = saveGameName;
        character = aCharacter;
        cacheCharacterToDisk();
    }

    public static void saveGame(BBCharacter aCharacter, string saveGameName) {
        BBSavedGame s = new BBSavedGame(saveGameName);
        s.character = aCharacter;
        s.cacheCharacterToDisk();
    }

    
    public void cacheCharacterToDisk()
    {
        if (character == null) return;
        Hashtable stuff = character.archiveRepresentation();
        BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(stuff),filepath());
        // The character is dropped after writing, so later reads come from the file.
        character = null;
    }

    public string filepath()
    {
        string filename = "savegamesUNITY_" + saveName;
        string dir = BBSystemHelper.documentsDirectory();
        return dir + filename;
    }

    public BBCharacter savedCharacter()
    {
        // The first read is cached, so repeated calls return the same object rather than a fresh
        // copy.
        if (character != null) return character;
        string content = BBSystemHelper.stringWithContentsOfFile(filepath());
		
        // A missing or empty file gives null, which callers turn into a new character.
        if (content == null)
        {
            return null;
        }
		
		if(content.Length == 0) {
			return null;
		}
		
        Hashtable result = (Hashtable)BBJSONParser.JsonDecode(content);
        character = new BBCharacter(result);
        return character;
    }
}
