/*
 * Loads a book's JSON text and indexes its meta items by gameID. A copy saved in the documents
 * directory is used first, and the bundled Resources asset is the fallback. The constructor parses
 * the book and then feeds engine, game-level and book-level config to the config manager, in that
 * order. Sections are built from "section_N" token lists when asked for and cached under
 * "sectionN" keys. Image sizes come from an optional imageSizeConfig asset, and saving writes the
 * whole masterTable back to the same external path that loading checks first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BBBook
{
	public string bookName;
	public Hashtable sectionMap;
	public Hashtable imageMeta;
	public Hashtable masterTable; //full parsed JSON file
	
	/// <summary>
	/// The "engineConfig" object from the JSON, or null when it is absent, in which case every
	/// image directory method returns its default GAML path.
	/// </summary>
	private Hashtable engineConfigTable;
	
	/// <summary>
	/// Meta items that have a gameID, in file order; gameObjectsOfType scans this list.
	/// </summary>
	public ArrayList allItems = new ArrayList();
	/// <summary>
	/// Keys are "section" plus the ID, so section 12 is stored as "section12".
	/// </summary>
	Hashtable sectionCache = new Hashtable();
	/// <summary>
	/// Each item is stored under its gameID as written and again lowercased, so an item with "Door"
	/// is found as "Door" or "door" but not as "DOOR".
	/// </summary>
	Hashtable itemHash = new Hashtable();
	
	public BBBook( string theBookName )
	{
		bookName = theBookName;
		// parseMeta must run first because updateConfig reads engineConfigTable and allItems,
		// which parsing fills.
		parseMeta();
		updateConfig();
	}
	
	public void updateConfig()
	{
		// After the reset, entries are added in a fixed order: engine config, then gameLevelConfig
		// items, then bookLevelConfig items.
		BBConfigManager.instance.resetBookConfig();
		
		if( engineConfigTable != null )
			BBConfigManager.instance.addGameConfigEntries( engineConfigTable );

		//explicit game level configuration
		ArrayList configItems = gameObjectsOfType( "gameLevelConfig" );
		foreach( Hashtable h in configItems )
		{
			// Each config item's "value" object holds the entries to add.
			Hashtable value = h["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries( value );
		}		
		
		//explicit book level configuration
		configItems = gameObjectsOfType( "bookLevelConfig" );
		foreach( Hashtable h in configItems )
		{
			Hashtable value = h["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries( value );
		}		
	}
	
	/// <summary>
	/// In the book's meta order, each lowercase gameID once (the first item holding it).
	/// </summary>
	public ArrayList gameObjectsOfType( string type )
	{
		ArrayList items = new ArrayList();
		Hashtable seenIDs = new Hashtable();
		
		foreach( Hashtable item in allItems )
		{
			string thisType = item["type"] as string;
			if( thisType == type )
			{
				//find a unique set of items
				string uniqueID = item["gameID"] as string;
				// IDs are compared lowercased, so items with "Door" and "door" count as one and
				// only the first is returned.
				if( seenIDs.ContainsKey( uniqueID.ToLower() ) ) continue;
				seenIDs[uniqueID.ToLower()] = item;		
				items.Add( item );
			}
		}
		
		return items;
	}
	
	public ArrayList allGameIDs()
	{
		ArrayList ids = new ArrayList();
		// An item whose gameID has capitals sits under two keys, so its ID is added twice; an
		// all-lowercase ID is added once.
		foreach( Hashtable item in itemHash.Values )
			ids.Add( item["gameID"] );
		
		ids.Sort();
		
		return ids;
	}
	
	public void preloadAllSections()
	{
		// sectionMap keys are section IDs as strings; each section is rebuilt and replaces any
		// cached copy.
		foreach( string id in sectionMap.Keys )
			this.cacheSectionWithID( int.Parse(id) );
	}
	
	public void saveBookToPersistentStorage()
	{
		string dir = BBSystemHelper.documentsDirectory();
		// For bookName "story" and file code "2" this is "<documents>/story2_external.txt", the
		// path bookFileRawContents checks first.
		string file = dir + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt"; 
		Debug.Log( "saving book to persistent storage: " + file );
		
		// The whole masterTable is written, including any changes made to it in memory, so the
		// next load picks them up.
		BBSystemHelper.saveStringToFile( BBJSONParser.JsonEncode( masterTable ), file );
	}
	
	public string bookFileRawContents()
	{
		//external documents directory files have priority
		string dir = BBSystemHelper.documentsDirectory();
		string file = dir + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt"; 
		if( File.Exists( file ) )
		{
			Debug.Log( "loading book from: " + file );			
			return BBSystemHelper.stringWithContentsOfFile( file );
		}
		
		//load from Resources folder
		Debug.Log( "loading book from: GAML/"+ bookName );
		// Resources paths have no file extension.
		TextAsset ta = Resources.Load( "GAML/" + bookName ) as TextAsset;
		// With neither file found, null is returned and parseMeta logs and stops.
		if( ta == null )
			return null;
		
		return ta.text;
	}
	
	public void parseMeta()
	{
		string json = bookFileRawContents();
		if( json == null )
		{
			Debug.Log( "CANNOT FIND META BOOK FILE, (I have looked everywhere for it!)" );
			return;
		}
		
		masterTable = (Hashtable)BBJSONParser.JsonDecode( json );	
		sectionMap = masterTable["map"] as Hashtable;
		
		ArrayList meta = masterTable["meta"] as ArrayList;
		foreach( Hashtable item in meta )
		{	
			// Meta items without a gameID are left out of both itemHash and allItems.
			if( item["gameID"] != null )
			{
				string gameID = item["gameID"] as string;
				itemHash[ gameID ] = item;
				itemHash[ gameID.ToLower() ] = item;
				allItems.Add( item );
			}
		}
		
		engineConfigTable = masterTable["engineConfig"] as Hashtable;		
		
		//image meta
		string imageDir = imagesDirectoryLowrez();
		// imagesDirectoryLowrez returns null only when the engine config has the low-res key with
		// a non-string value; for bookName "story" the fallback gives
		// "GAML/storyImages/imageSizeConfig".
		if( imageDir == null ) imageDir = "GAML/" + bookName + "Images/";
		imageDir += "imageSizeConfig";
		TextAsset imageSizeConfig = Resources.Load( imageDir ) as TextAsset;
		// Without this asset imageMeta stays null and imageSizeForKey returns the configured
		// inline native size.
		if( imageSizeConfig == null ) return;
		imageMeta = (Hashtable)BBJSONParser.JsonDecode( imageSizeConfig.text );
	}

	public Vector2 imageSizeForKey( string key ) {
		if( imageMeta != null && imageMeta.Contains( key ) )
		{
			// Each size is stored as a string and parsed by vector2FromString.
			string vecString = imageMeta[key] as string;
			return BBConfigManager.vector2FromString( vecString );
		}
		
		return BBConfigManager.instance.inlineImageNativeSize;
	}
	
	public string imagesDirectoryHighrez()
	{
		if( engineConfigTable == null )
			return "GAML/" + bookName + "ImagesHIGH/";
		
		// A path in the engine config replaces the default; the lowrez and standard methods follow
		// the same rule.
		if( engineConfigTable.ContainsKey( "book images directory highrez" ) )
			return engineConfigTable[ "book images directory highrez" ] as string;
		
		return "GAML/" + bookName + "ImagesHIGH/";			
	}	
	
	public string imagesDirectory()
	{
		if( engineConfigTable == null )
			return "GAML/" + bookName + "Images/";
		
		if( engineConfigTable.ContainsKey( "book images directory" ) )
			return engineConfigTable[ "book images directory" ] as string;
		
		return "GAML/" + bookName + "Images/";
	}
	
	public string imagesDirectoryLowrez()
	{
		if( engineConfigTable == null )
			return "GAML/" + bookName + "ImagesLOW/";
		
		if( engineConfigTable.ContainsKey( "book images directory lowrez" ) )
			return engineConfigTable[ "book images directory lowrez" ] as string;
		
		return "GAML/" + bookName + "ImagesLOW/";
	}	
	
	public string resourceDirectory()
	{
		return "GAML/" + bookName + "/";
	}
	
	public Hashtable gameObjectWithID( string theID )
	{
		if( theID == null ) return null;
		// Lookup is by exact key, so the ID as written or its lowercase form both match.
		return itemHash[ theID ] as Hashtable;
	}
	
	public BBSection sectionWithID( int sectionID )
	{
		BBSection bbs = sectionCache[ "section" + sectionID ] as BBSection;
		if( bbs != null ) return bbs;
		
		// On a cache miss the section is built and stored, and the stored object is returned.
		this.cacheSectionWithID( sectionID );
		return sectionCache[ "section" + sectionID] as BBSection;
	}
	
	public void cacheSectionWithID( int sectionID )
	{
		BBSection section = this.loadSectionFromDiskWithID( sectionID );
		sectionCache[ "section" + sectionID ] = section;
	}
	
	/// <summary>
	/// Tokens come from the already parsed masterTable, not from a file; a missing "section_N" key
	/// yields null tokens.
	/// </summary>
	public BBSection loadSectionFromDiskWithID( int sectionID )
	{
		string key = "section_" + sectionID;
		ArrayList tokens = masterTable[ key ] as ArrayList;
		
		BBSection section = new BBSection( sectionID, tokens, sectionMap );
		return section;
	}
	
	public ArrayList sectionTokensWithID( int sectionID )
	{
		string key = "section_" + sectionID;
		return masterTable[ key ] as ArrayList;
	}
	
	public int maxSectionID()
	{
		// Returns 0 for an empty map; keys "3", "10" and "9" give 10, since keys are compared as
		// numbers, not strings.
		int m = 0;
		
		foreach( string key in sectionMap.Keys )
		{
			int ki = int.Parse(key);
			if( ki > m ) m = ki;
		}
		
		return m;
	}	
}
