/*
 * Asks a text riddle in a popup and lets the player guess up to maxGuesses times, adding one hint
 * or a second one as guesses are used up. Each guess is checked against a comma-separated,
 * lower-cased answer list. A failed guess with tries left reopens the question; otherwise the link
 * records PASS or FAIL and finishes.
 */
using System;
using UnityEngine;
using System.Collections;


public class BBRiddleLink : BBPopupLink
{
	public int currentGuess;
	public int maxGuesses;
	public int hintGuessCount;
	public int hint2GuessCount;
	
	public string riddleQuestion;
	public string riddleAnswers;
	public string hint;
	public string hint2;

	private int guessCount;
	
	
	public BBRiddleLink(Hashtable aRecord) : base(aRecord)
	{
		maxGuesses = 1;			// default
		// 1000 keeps a hint from appearing unless the record sets a guess number for it.
		hintGuessCount = 1000;	// +∞
		hint2GuessCount = 1000;	// +∞
		
		if (record["maxGuesses"] != null)
		{
			maxGuesses = BBSystemHelper.intFromHashObject(record["maxGuesses"]);
		}
		
		if (record["HintGuess#"] != null)
		{
			hintGuessCount = BBSystemHelper.intFromHashObject(record["HintGuess#"]);
		}
		
		if (record["Hint2Guess#"] != null)
		{
			hint2GuessCount = BBSystemHelper.intFromHashObject(record["Hint2Guess#"]);
		}

		if (record["riddleQuestion"] != null)
		{
			riddleQuestion = record["riddleQuestion"] as string;
		}
	
		if (record["riddleAnswers"] != null)
		{
			riddleAnswers = record["riddleAnswers"] as string;
		}

		if (record["Hint"] != null)
		{
			hint = record["Hint"] as string;
		}
		
		if (record["Hint2"] != null)
		{
			hint2 = record["Hint2"] as string;
		}
		
		/*	use lower case for the answers list
		 */
		if (riddleAnswers != null)
		{
			// The list is lowered once here, so each guess only needs lowering when it is
			// compared.
			riddleAnswers = riddleAnswers.ToLower();
		}
	}
	
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.RIDDLE;
	}

	
	public override void doPopup()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		showGuess();
	}
	
	
	public override void performPopupButtonAction(int actionIndex)
	{
		guessRiddle(BBUIPopupPanel.sharedPopupPanel.inputString());
	}
	
	private void showGuess()
	{
		string popupText = riddleQuestion;
		string hintPrefix = BBConfigManager.instance.stringForKey("riddle hint");
		
		if (hintGuessCount > 0)
		{
			// guessCount + 1 is the number of the guess about to be made, so HintGuess# 2 shows
			// the hint from the second try on.
			if ((guessCount + 1) >= hintGuessCount)
			{
				popupText = riddleQuestion + "\n" + hintPrefix.Replace("<insert>", hint);
			}
			
			// The second hint replaces the first rather than adding to it; with HintGuess# 2 and
			// Hint2Guess# 3, the third try shows only hint2.
			if ((guessCount + 1) >= hint2GuessCount)
			{
				popupText = riddleQuestion + "\n" + hintPrefix.Replace("<insert>", hint2);
			}
		}
		// POPUP PANEL
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupText);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("riddle guess"));
		BBUIPopupPanel.sharedPopupPanel.setInputLabel("type your guess here");
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "guessRiddle", this);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	private void guessRiddle(string inputString)
	{
		guessCount++;
		string result = "FAIL";
		foreach (string answer in riddleAnswers.Split(','))
		{
			// Answers and guess are both trimmed, so the answers "Fire, Flame" accept " FLAME ".
			if (answer.Trim() == inputString.Trim().ToLower()) result = "PASS";
		}
		
		// With the default of one guess, the first wrong answer ends the riddle.
		if (result == "FAIL" && guessCount < maxGuesses)
		{
			// The panel closes itself just after this press, so the riddle comes back once it has.
			BBAnimationHelper.playAfterDelay(BBUIPopupPanel.sharedPopupPanel, 0.55f, showGuess);
			return;
		}
		
		// Records the outcome as gameID plus PASS or FAIL.
		BBGameController.instance.character.pickupItem(new BBInventoryItem(gameID + result, "roll", gameID + result, 1, 0));
		// The gameID flag marks the link used, as for the other popup links.
		BBGameController.instance.character.pickupItem(new BBInventoryItem(gameID, "roll", gameID, 1, 0));
		finishPopup();
	}
}
