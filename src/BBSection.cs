/*
 * Turns a section's parsed chunk list into several lists. tokenList is the render list: words
 * become string tokens, links become BBStoryLink tokens, and layout tags stay as Hashtables.
 * State-changing tags such as drop, pickup, plus, minus, stash, gameEngineCommand, mapPosition and
 * filter go into metaList. The constructor fixes displayID, possibly from the random section map,
 * and then calls reparseContent. That method keeps the chunks so unrollContent can rebuild every
 * list later. Config chunks are only collected here and take effect when applyConfigs is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBSection
{
	/// <summary>
	/// Holds the last set of source chunks, so reparseContent called with null or an empty list
	/// rebuilds from these.
	/// </summary>
	public ArrayList contentChunks = new ArrayList();
	public int displayID;
	public int sectionID;
	public bool randomizeSections = true;
	public ArrayList  tokenList = new ArrayList();
	public ArrayList  metaList = new ArrayList();
	public ArrayList  exits = new ArrayList();
	public string tweetContent = string.Empty;
	/// <summary>
	/// Maps a section number, as a string, to its displayed number, also as a string. It is handed
	/// to each turnto link when randomizing.
	/// </summary>
	Hashtable sectionMap = null;
	/// <summary>
	/// None of these has* flags is cleared by unrollContent, so once set they stay true across
	/// reparses.
	/// </summary>
	public bool hasFight = false;
	public bool hasRoll = false;
	public bool hasImage = false;
	public bool hasSkillCheck = false;
	public bool hasStatRoll = false;
	public bool hasTrade = false;
	public bool hasSpecial = false;
	/// <summary>
	/// The last link that passed through handleRoll; each later one replaces it.
	/// </summary>
	BBStoryLink rollingLink = null;
	public ArrayList aquireableGameIDs = new ArrayList();
	/// <summary>
	/// Set after a playerName chunk, so that leading punctuation in the next text chunk joins the
	/// name token.
	/// </summary>
	bool playerNameLastLoop = false;
	public bool reportUnknownTags = false;
	public bool hasTweet = false;
	/// <summary>
	/// Holds the result of the latest filter chunk. While it is true, turnto links are still shown
	/// but are not recorded in exits.
	/// </summary>
	bool filterIsActive = false;
	bool hasConfigs = false;
	Hashtable newConfigs = new Hashtable();
	
	public BBSection(int anID, ArrayList chunks, Hashtable aMap)
	{
		sectionMap = aMap;
		sectionID = anID;
		randomizeSections = false;
		if (BBConfigManager.instance.boolForKey("use random display IDs") == true) {
			randomizeSections = true;
		}
		if (randomizeSections && sectionMap != null) {
			// Map keys are strings, so section 12 is looked up as "12". A missing entry falls back
			// to sectionID; a present one goes through int.Parse, which throws on a non-numeric
			// value.
			string sectionKey = string.Empty + sectionID;
			string randomID = sectionMap[sectionKey] as string;
			if (randomID == null) {
				displayID = sectionID;
			} else {
				displayID = int.Parse(randomID);
			}
		} else {
			displayID = sectionID;
		}
		// A displayID chunk in the content overrides whatever value was chosen above.
		reparseContent(chunks);
	}
	
	public void dumpRollingLink()
	{
		Debug.Log("rolling link" + rollingLink);
	}
	
	public void reparseContent(ArrayList newChunks)
	{
		//only if sent new chunks.. this allows re-parsing on load
		if (newChunks != null && newChunks.Count > 0)  {
			contentChunks.Clear();
			contentChunks.AddRange(newChunks);
		}
		unrollContent(contentChunks);
	}
	
	public void unrollContent(ArrayList contentArray)
	{
		// The lists and config state are cleared so that a repeated unroll does not duplicate
		// tokens.
		tokenList.Clear();
		metaList.Clear();
		exits.Clear();
		hasConfigs = false;
		filterIsActive = false;
		newConfigs.Clear();
		
		// Stays true until a chunk other than filter, comment, mapPosition, displayID, pagebreak
		// or parabreak arrives, so every leading parabreak becomes an indent.
		bool firstParabreak = true; 
		bool insertPageBreakBeforeFirstLink = false;

		bool didInsertPageBreak = false;
		
		if (BBConfigManager.instance.boolForKey("insertPagebreakBeforeFirstLink") == true) {
			insertPageBreakBeforeFirstLink = true;					
		}
		
		foreach (Hashtable chunk in contentArray) {
			
			//always do this first to set the filter
			if (chunk["type"].Equals("filter")) {
				metaList.Add(chunk);
				tokenList.Add(chunk);
				// The filter chunk goes into both lists, and its checkFilter result decides
				// whether later turnto links join exits, until the next filter chunk.
				filterIsActive = BBConfigManager.checkFilter(chunk);
				continue;
			}
			
			//also ignore any comment tag.. Shouldn't ever be in the list
			if (chunk["type"].Equals("comment")) {
				continue;
			}
			
			if (chunk["type"].Equals("mapPosition")) {
				metaList.Add(chunk);
			} else if (chunk["type"].Equals("displayID" ) ) {
				displayID = BBSystemHelper.intFromHashObject(chunk["value"]);
			} else if (chunk["type"].Equals("pagebreak" ) ) {
				// Only the first page break is kept, whether it was explicit or inserted before
				// the first link; later pagebreak chunks are dropped.
				if (didInsertPageBreak == false) {
					tokenList.Add(chunk);
				}
				didInsertPageBreak = true;
			} else if (chunk["type"].Equals("parabreak" ) ) {
				if (firstParabreak == true) {
					//don't count the first parabreak as a real parabreak... add an indent instead
					Hashtable indentRecord = new Hashtable();
					indentRecord["type"] = "indent";
					tokenList.Add(indentRecord);
				} else {
					tokenList.Add(chunk);
				}
			} else {
				firstParabreak = false;
				if (chunk["type"].Equals("text")) {
					handleText(chunk["value"] as string);
					playerNameLastLoop = false;
				} else {
					playerNameLastLoop = false;
					// Builds a back link labelled, for example, "<--- Back To 12", followed by a
					// clearline. When BBShowBackButtons is 0, the entrance chunk matches no later
					// branch and the final else adds it raw.
					if (chunk["type"].Equals("entrance")
					    && PlayerPrefs.GetInt("BBShowBackButtons",1) == 1) {
						
						Hashtable newRecord = new Hashtable();
						newRecord["link"] = "<--- Back To " + chunk["value"];
						newRecord["sectionID"] = chunk["value"];
						handleTurnto(newRecord);
						
						Hashtable clearRecord = new Hashtable();
						clearRecord["type"] = "clearline";
						tokenList.Add(clearRecord);
					} else if (chunk["type"].Equals("turnto")	) {
						// With the config flag set, a page break is inserted before the latest
						// parabreak ahead of the first turnto link, and this happens at most once.
						if (insertPageBreakBeforeFirstLink == true && didInsertPageBreak == false) {
							insertPageBreakAtLastParabreak();
							didInsertPageBreak = true;				
						}
						handleTurnto(chunk["value"] as Hashtable);				
					} else if (chunk["type"].Equals("roll")) {
						hasRoll = true;
						handleRoll(new BBRollLink(chunk["value"] as Hashtable), "startRoll");				
					} else if (chunk["type"].Equals("luck")) {
						hasRoll = true;
						handleRoll(new BBLuckRollLink(chunk["value"] as Hashtable), "startLuckRoll");				
					} else if (chunk["type"].Equals("config")) {
						// A later config chunk with the same key overwrites an earlier one.
						newConfigs[chunk["configKey"]] = chunk["configValue"];
						hasConfigs = true;
					} else if (chunk["type"].Equals("statRoll")) {
						hasStatRoll = true;
						handleRoll(new BBStatRollLink(chunk["value"] as Hashtable), "startStatRoll");	
					} else if (chunk["type"].Equals("modRoll")) {
						hasStatRoll = true;
						handleRoll(new BBModRollLink(chunk["value"] as Hashtable), "startModRoll");	
					} else if (chunk["type"].Equals("itemLink")) {
						hasSpecial = true;
						handleRoll(new BBItemLink(chunk["value"] as Hashtable), "startItemLink");	
					} else if (chunk["type"].Equals("riddle")) {
						handleSpecial(chunk);	
					} else if (chunk["type"].Equals("inputLink")) {
						hasSpecial = true;
						handleRoll(new BBInputLink(chunk["value"] as Hashtable), "startInputLink");	
					} else if (chunk["type"].Equals("combat")) {
						hasFight = true;
						handleRoll(new BBCombatLink(chunk["value"] as Hashtable), "startCombatRoll");	
					} else if (chunk["type"].Equals("ffcombat")){
						hasFight = true;
						handleRoll(new BBCombatLink(chunk["value"] as Hashtable), "startFFCombatRoll");	
					} else if (chunk["type"].Equals("zombat")){
						hasFight = true;
						handleRoll(new BBCombatLink(chunk["value"] as Hashtable), "startZombieCombatRoll");	

					} else if (chunk["type"].Equals("skill")) {
						hasSkillCheck = true;
						handleRoll(new BBSkillLink(chunk["value"] as Hashtable), "startSkillRoll");	
					} else if (chunk["type"].Equals("difficultyCheck")) {
						handleRoll(new BBDifficultyLink(chunk["value"] as Hashtable), "startDifficultyCheck");	
					} else if (chunk["type"].Equals("tweet")) {
						hasTweet = true;
						tweetContent = chunk["value"] as string;
					} else if (chunk["type"].Equals("trade")) {
						hasTrade = true;
						handleRoll(new BBTradeLink(chunk["value"] as Hashtable), "startTrade");	
					} else if (chunk["type"].Equals("image")) {
						handleImage(chunk);
					} else if (chunk["type"].Equals("drop") || chunk["type"].Equals("pickup")) {
						metaList.Add(chunk);
					} else if (chunk["type"].Equals("minus") || chunk["type"].Equals("plus")) {
						metaList.Add(chunk);
					} else if (chunk["type"].Equals("stash") || chunk["type"].Equals("unstash")) {
						metaList.Add(chunk);
					} else if (chunk["type"].Equals("gameEngineCommand")) {
						metaList.Add(chunk);
					} else if (chunk["type"].Equals("playerName")) {
						
						// The name is split into word tokens, and the flag set next lets the
						// following text chunk attach punctuation to it.
						handleName(BBGameController.instance.character.name());
						playerNameLastLoop = true;
					} else if (chunk["type"].Equals("version")) {
							// Emits diagnostic lines with the content versions, the screen size
							// and the current resolution set.
							handleText("base: " + BBConfigManager.instance.intForKey("GAMLBaseVersion") + " cloud: " + PlayerPrefs.GetString("BBCloudDownloadVersion","none"));
						
						Hashtable clearRecord = new Hashtable();
							clearRecord["type"] = "clearline";
							tokenList.Add(clearRecord);
							handleText("rez: " + Screen.width + "," + Screen.height + " set: " + BBOrientationController.instance.currentRezSet["x"] + "," + BBOrientationController.instance.currentRezSet["y"]);
					} else {						
						// When reporting, unknown tags are logged; every tag is added once below.
						if (reportUnknownTags == true) {
							// These names count as known layout tags and are not logged; the chunk
							// is added to tokenList either way.
							string tag = chunk["type"] as string;
							if (tag != "parabreak" && tag != "pagebreak" && tag != "indent" && tag != "font"
							    && tag != "align" && tag != "section" && tag != "clearline") {
								Debug.Log("unknown tag: " + tag + " section:" + sectionID);
							}
						} 
						
						tokenList.Add(chunk);
					}	
						
				}
			}
		}
	}
	
	
	public void applyConfigs()
	{
		// The temporary config is reset on every call, so a section without config chunks clears
		// the entries left by the previous section.
		BBConfigManager.instance.resetTempConfig();
		if (hasConfigs) {
			BBConfigManager.instance.addTempConfigEntries(newConfigs);
		}
	}
	
	/// <summary>
	/// Only the leading word can join the previous string token, and only when that token ends in
	/// an apostrophe or a double quote. For example, a last token "\"" and the name "Ann Lee" give
	/// "\"Ann" and "Lee".
	/// </summary>
	public void handleName(string rawText)
	{

		string[] words = rawText.Split(' ');
        bool allowAppend = true;

		foreach (string word in words) {
			if (word.Length < 1) {
				continue;
			}

			if (allowAppend && tokenList.Count > 0 && tokenList[tokenList.Count-1].GetType() == typeof(string)) {
				string lastWord = tokenList[tokenList.Count-1] as string;
				string lastLetter = lastWord.Substring(lastWord.Length-1,1);
				if (lastLetter == "'" && appendToLastWord(word)) {
					continue;
				}
				if (lastLetter == "\"" && appendToLastWord(word)) {
					continue;
				}
			}

            // Once a word is added as its own token, no later word of the name may be appended.
            allowAppend = false;
			tokenList.Add(word);
		}
	}
	
	public void handleText(string rawText)
	{
		// Repeated spaces produce empty words, which are skipped below.
		string[] words = rawText.Split(' ');
		
		foreach (string word in words) {
			if (word.Length < 1) {
				continue;
			}
			
			
			//commas will not appear after player name even when a space separates them
			//so append if this follows a string
			if (playerNameLastLoop) {
				// Only the first non-empty word after a name is checked. For example, the name
				// "Ann" followed by the text ", you said" gives "Ann,", "you", "said".
				playerNameLastLoop = false;
				string firstLetter = word.Substring(0,1);
				if (firstLetter == ",") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				if (firstLetter == "'") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				if (firstLetter == ".") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				if (firstLetter == "?") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				if (firstLetter == "!") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				if (firstLetter == "\"") {
					if (appendToLastWord(word)) {
						continue;
					}
				}
				
			}
			
			tokenList.Add(word);
		}
	}
		
	/// <summary>
	/// Expects at least one token in the list. It returns false when the last token is a link or a
	/// Hashtable, so the caller adds the word separately. Otherwise the last string is replaced by
	/// itself plus the suffix.
	/// </summary>
	public bool appendToLastWord(string suffix)
	{
		if (tokenList[tokenList.Count-1].GetType() != typeof(string)) {
			return false;
		}

		string joined = tokenList[tokenList.Count-1] as string;
		tokenList.RemoveAt(tokenList.Count-1);
		joined += suffix;
		tokenList.Add(joined);

		return true;
	}

	public void handleImage(Hashtable record)
	{
		hasImage = true;
		tokenList.Add(record);
	}
	
	public void handleTurnto(Hashtable record)
	{
		// A plain link gets an empty delegateAction, which sets it apart from the roll-type links
		// built by handleRoll.
		BBStoryLink newToken = new BBStoryLink(record);
		if (randomizeSections == true) {

			newToken.setDisplaySectionWithMap(sectionMap);
			
		}
		newToken.delegateAction = string.Empty;
		handleLink(newToken);
		
		if (filterIsActive == true) {
			return;
		}
		exits.Add(newToken);
	}
	
	public void handleSpecial(Hashtable record)
	{
		hasSpecial = true;
		// A linkClass entry names a type, resolved with Type.GetType, that needs a constructor
		// taking the sub-record Hashtable. Without that entry, only a riddle chunk builds
		// anything.
		Hashtable subRecord = record["value"] as Hashtable;
		
		if (subRecord.ContainsKey("linkClass")) {
			//REFLECTION!!!
			string linkClassName = subRecord["linkClass"] as string;
			Type linkClass = Type.GetType(linkClassName);

			var specialLink = Activator.CreateInstance(linkClass, new object[]{subRecord}) as BBStoryLink;
			handleRoll(specialLink, "startSpecialLink");
		} else if (record["type"].Equals("riddle")) {
			BBRiddleLink riddleLink = new BBRiddleLink(subRecord);
			handleRoll(riddleLink, "startRiddleLink");	
		}
	}
	
	/// <summary>
	/// Tags the link with its action name, adds it as a token and makes it the current rollingLink.
	/// </summary>
	public void handleRoll(BBStoryLink link, string action)
	{
		link.delegateAction = action;
		handleLink(link);
		rollingLink = link;
	}
	
	/// <summary>
	/// The helpers below build token records in the same shape as parsed chunks.
	/// </summary>
	public Hashtable fontRecord(string style)
	{
		Hashtable rval = new Hashtable();
		rval["type"] = "font";
		rval["value"] = style;
		return rval;
	}
	
	public void handleLink(BBStoryLink link)
	{
		tokenList.Add(link);
	}
	
	/// <summary>
	/// Scans from the end for the latest parabreak record and inserts a page break in front of it.
	/// For example, [indent, "A", parabreak, "B"] becomes [indent, "A", pagebreak, parabreak, "B"].
	/// Indents do not match, so if there is no parabreak nothing is inserted.
	/// </summary>
	public void insertPageBreakAtLastParabreak()
	{
		for (int i = tokenList.Count -1; i >= 0; i--) {
			if (tokenList[i].GetType() != typeof(Hashtable)) {
				continue;
			}
			
			Hashtable record = tokenList[i] as Hashtable;
			if (record["type"] != null && record["type"].Equals("parabreak")) {
				Hashtable pageBreakRecord = new Hashtable();
				pageBreakRecord["type"] = "pagebreak";
				tokenList.Insert(i, pageBreakRecord);
				return;
			}
		}
	}
	
	public Hashtable clearlineTag()
	{
		Hashtable rval = new Hashtable();
		rval["type"] = "clearline";
		return rval;
	}

	public Hashtable filterTag(string filter)
	{
		Hashtable rval = new Hashtable();
		rval["type"] = "filter";
		rval["value"] = filter;
		return rval;
	}


}
