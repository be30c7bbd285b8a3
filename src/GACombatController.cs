/*
 * Runs a turn-based dice fight between the player, or a proxy item that fights in the player's
 * place, and one or two enemies described by a story link. startCombat resets the combatants and
 * dice displays, loads the enemy records, sets up any proxy and opens the first round. From there
 * each step is driven by popup buttons that call attackRoll, defendRoll or playerFitness, and by
 * the dice thrower sending back a named message with the rolled values. The fields
 * currentAttacker, currentDefender and critical carry the state of the exchange between these
 * calls. After each exchange, win, lose and draw are checked in that order, and finalTap writes
 * the results back to the character.
 */
using UnityEngine;
using System.Collections;
using System;

public class GACombatController : MonoBehaviour 
{
	public GACombatant player;
	public GACombatant enemy1;
	public GACombatant enemy2;
	/// <summary>
	/// Fights on the player's side when the story link lists an item the character holds; while its
	/// vitality is above zero it attacks first in each round and takes the enemies' blows.
	/// </summary>
	public GACombatant proxy;

	/// <summary>
	/// Shown on the side being struck by a critical: playerCritical when an enemy rolls one,
	/// enemyCritical when the player or proxy does.
	/// </summary>
	public GameObject playerCritical;
	public GameObject enemyCritical;
	
	/// <summary>
	/// Shows a plus or minus sprite after a fitness roll passes or fails.
	/// </summary>
	public UISprite fitnessBonusIndicator;

	/// <summary>
	/// Always one of the four combatant fields; it is compared by reference against player and
	/// proxy to pick which dice display, colour and message applies.
	/// </summary>
	GACombatant currentAttacker;
	GACombatant currentDefender;

	/// <summary>
	/// playerDiceResults holds the rolls of whichever of player or proxy is acting, and
	/// enemyDiceResults those of either enemy; the fitness bonus lives only on the player's
	/// display.
	/// </summary>
	public GACombatDiceResults playerDiceResults;
	public GACombatDiceResults enemyDiceResults;

	/// <summary>
	/// When true, dice get a texture by index (0 player side, 1 enemy side, 2 fitness) instead of a
	/// colour.
	/// </summary>
	public bool customDiceTextures;

	public GameObject battleViewer;

	/// <summary>
	/// Makes currentEnemy return enemy2 regardless of vitality.
	/// </summary>
	public bool secondEnemy;

	/// <summary>
	/// Set by checkCritical after the attack roll, read by resolve and defenderWasHit, and cleared
	/// when each combat and each attack roll starts.
	/// </summary>
	bool critical;
	/// <summary>
	/// Scene positions taken in Start; checkProxy swaps them so the proxy stands where the player
	/// normally does.
	/// </summary>
	Vector3 combatantPosition1;
	Vector3 combatantPosition2;

	/// <summary>
	/// Incremented by newRound and compared with the link's round limit in checkDraw.
	/// </summary>
	int roundCount;
	BBDiceThrower diceThrower;
	BBCharacter character;

	BBCombatLink storyLink;

	/// <summary>
	/// Stored so doQuickRoll, which runs through Invoke and takes no arguments, knows how many dice
	/// to roll and which handler to call.
	/// </summary>
	int quickDiceCount;
	string quickDiceMessage = string.Empty;

	/// <summary>
	/// Set only by checkWin, so after a draw finalSoundName still picks the lose sound.
	/// </summary>
	bool didWin;

	/// <summary>
	/// Game IDs of the enemies fought, recorded as hidden inventory items at the end; an empty
	/// second ID means there was no second enemy.
	/// </summary>
	string enemy1GameID = string.Empty;
	string enemy2GameID = string.Empty;

	/// <summary>
	/// True when the link's record has noPlayer equal to 1: the proxy fights alone, the player is
	/// not loaded with the character, no fitness button is offered and the character's life is left
	/// unchanged.
	/// </summary>
	bool noPlayer;

	/// <summary>
	/// Dice colours used when customDiceTextures is false.
	/// </summary>
	public Color fitnessDieColor = Color.blue;
	public Color playerDieColor = Color.red;
	public Color enemyDieColor = Color.green;

	// Use this for initialization
	void Start () 
	{
		// Taken before any fight can swap them, so startCombat can put both combatants back each
		// time.
		combatantPosition1 = player.gameObject.transform.localPosition;
		combatantPosition2 = proxy.gameObject.transform.localPosition;
	}
	
	public void startCombat(BBCombatLink theLink)
	{
		BBNotificationServer.instance.postNotification("BBOpenCombatNotification");

		// Keeps the player's vitality in step with the character's life stat while items are used
		// mid-fight; finalTap removes both observers.
		BBNotificationServer.instance.addObserver(gameObject, "BBItemWasUsedNotification");
		BBNotificationServer.instance.addObserver(gameObject, "BBItemWillBeUsedNotification");

		// The dice thrower is looked up by object name each time a combat starts.
		diceThrower = (GameObject.Find("DiceThrower")).GetComponent<BBDiceThrower>();

		didWin = false;

		clearIndicators();

		// Undoes any swap a proxy caused in the previous fight.
		player.gameObject.transform.localPosition = combatantPosition1;
		proxy.gameObject.transform.localPosition = combatantPosition2;

		enemy1GameID = string.Empty;
		enemy2GameID = string.Empty;

		// Combatants are reset before the character and enemy records are loaded into them below.
		player.reset();
		enemy1.reset();
		enemy2.reset();
		proxy.reset();
		playerDiceResults.reset();
		enemyDiceResults.reset();

		critical = false;

		storyLink = theLink;

		roundCount = 0;
		character = BBGameController.instance.character;

		// Any value other than 1 loads the character into the player combatant and then applies
		// the forced attack and defence values from config.
		if(BBSystemHelper.intFromHashObject(storyLink.record["noPlayer"]) == 1)
		{
			noPlayer = true;
		}
		else
		{
			noPlayer = false;
			player.setCharacter(character);
			checkSpecialCharacterConfigs();
		}

		// Sent to showCombatSheet to pick the sheet's one-versus-one layout.
		bool oneVersusOne = true;

		// Link enemies are IDs looked up in the book; the first goes to enemy1 and the second to
		// enemy2.
		if(theLink.enemies.Count > 0)
		{
			Hashtable enemyRecord1 = BBGameController.instance.book.gameObjectWithID(theLink.enemies[0] as string);			

			enemy1GameID = enemyRecord1["gameID"] as string;

			enemy1.setEnemyRecord(enemyRecord1);			
		}

		if(theLink.enemies.Count > 1)
		{
			Hashtable enemyRecord2 = BBGameController.instance.book.gameObjectWithID(theLink.enemies[1] as string);			
			
			enemy2.setEnemyRecord(enemyRecord2);

			enemy2GameID = enemyRecord2["gameID"] as string;
			
			oneVersusOne = false;
		}

		// checkProxy is evaluated first, so a held proxy is set up and swapped into place even
		// without the player; only alongside the player does it count as a second combatant.
		if(checkProxy() && (!noPlayer))
		{
			oneVersusOne = false;
		}

		// The sheet is shown and newRound picks the first attacker before the intro popup appears
		// after a short delay.
		SendMessage("showCombatSheet",oneVersusOne,SendMessageOptions.DontRequireReceiver);
		newRound();	
		Invoke("showStartingPopup",0.45f);

		BBNotificationServer.instance.postNotification("BBHidePageMarkerNotification");
	}	

	public void checkSpecialCharacterConfigs()
	{
		// A config value above zero replaces the player's attack or defence dice count; zero or
		// less keeps the character's own value.
		if(BBConfigManager.instance.intForKey("GA Combat Force Player Attack Value") > 0)
		{
			int atkForce = BBConfigManager.instance.intForKey("GA Combat Force Player Attack Value");
			player.offense = atkForce;
		}

		if(BBConfigManager.instance.intForKey("GA Combat Force Player Defend Value") > 0)
		{
			int defForce = BBConfigManager.instance.intForKey("GA Combat Force Player Defend Value");
			player.defense = defForce;
		}		
	}

	public bool checkProxy()
	{
		// Walks the link's proxies in order and uses the first one the character holds with
		// quantity above zero. For example, with proxies a and b, where a has quantity 0 and b has
		// 2, b becomes the proxy; when none qualifies the method returns false and nothing moves.
		if (storyLink.proxies.Count > 0)
		{
			foreach(string proxyName in storyLink.proxies)
			{
				BBInventoryItem proxyItem = character.inventoryItem(proxyName);
				
				if (proxyItem != null)
				{
					if (proxyItem.quantity > 0)
					{
						proxy.setProxy(proxyItem);

						player.gameObject.transform.localPosition = combatantPosition2;
						proxy.gameObject.transform.localPosition = combatantPosition1;
						
						return true;
					}
				}
			}
		}

		return false;
	}

	public void showStartingPopup()
	{
		// addAttackButton resets the button count to 1, so it must come before the fitness and
		// options buttons, which append after it.
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("combat roll intro"));
		addAttackButton();
		addFitnessButton();
		addOptionsButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void doQuickRoll()
	{
		// Feeds random values to the same handler a physical throw would call.
		SendMessage(quickDiceMessage,BBRollLink.randomDiceValues(quickDiceCount));
	}
	public void rollWithMessage(int dice,string message)
	{		
		diceThrower.reset();

		// With quick dice on, the physical throw is skipped and random values arrive after a short
		// delay instead.
		if(PlayerPrefs.GetInt("BBQuickdiceOn",0) == 1)
		{
			quickDiceMessage = message;
			quickDiceCount = dice;

			Invoke("doQuickRoll",0.55f);
		}
		else
		{
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = message;
			
			diceThrower.throwDice(dice);
		}


	}

	public void attackRoll()
	{		
		critical = false;
		playerDiceResults.reset();
		enemyDiceResults.reset();

		// A fitness roll made just before this attack has set a non-zero bonus, so its indicator
		// stays visible.
		if(playerDiceResults.fitnessBonus == 0)
		{
			fitnessBonusIndicator.gameObject.SetActive(false);
		}

		playerCritical.SetActive(false);
		enemyCritical.SetActive(false);
		
		if((currentAttacker == player) || (currentAttacker == proxy))
		{
			if(customDiceTextures == true)
			{
				diceThrower.setAllDiceTexture(0);
			}
			else
			{
				diceThrower.setAllDiceColor(playerDieColor);
			}			
		}
		else
		{

			if(customDiceTextures == true)
			{
				diceThrower.setAllDiceTexture(1);
			}
			else
			{
				diceThrower.setAllDiceColor(enemyDieColor);
			}
		}

		// The attacker rolls as many dice as its offence value.
		rollWithMessage(currentAttacker.offense,"attackDidFinishWithValues");
	}
	
	public void defendRoll()
	{
		if((currentDefender == player) || (currentDefender == proxy))
		{
			if(customDiceTextures == true)
			{
				diceThrower.setAllDiceTexture(0);
			}
			else
			{
				diceThrower.setAllDiceColor(playerDieColor);
			}
		}
		else
		{
			
			if(customDiceTextures == true)
			{
				diceThrower.setAllDiceTexture(1);
			}
			else
			{
				diceThrower.setAllDiceColor(enemyDieColor);
			}
		}

		// The displays are not reset here, so the attacker's dice stay visible while the defender
		// rolls as many dice as its defence value.
		rollWithMessage(currentDefender.defense,"defendDidFinishWithValues");	
	}

	public ArrayList sortedDiceResults(ArrayList results)
	{
		// Sorts the list in place into descending order so doesHit pairs highest die with highest
		// die; for example, 3, 6, 1 becomes 6, 3, 1.
		results.Sort();
		results.Reverse();
		return results;
	}

	public void setAttackDiceResults(ArrayList results)
	{
		if((currentAttacker == player) || (currentAttacker == proxy))
		{			
			playerDiceResults.setDiceResults(sortedDiceResults(results));
		}
		else
		{
			enemyDiceResults.setDiceResults(sortedDiceResults(results));
		}
	}

	public void setDefendDiceResults(ArrayList results)
	{
		if((currentDefender == player) || (currentDefender == proxy))
		{			
			playerDiceResults.setDiceResults(sortedDiceResults(results));
		}
		else
		{			
			enemyDiceResults.setDiceResults(sortedDiceResults(results));		
		}
	}

	public void attackDidFinishWithValues(ArrayList results)
	{
		setAttackDiceResults(results);
		
		// A critical skips the defence roll: an empty result list gives the defender no dice, and
		// resolve applies the hit through the critical flag.
		if(checkCritical())
		{
			defendDidFinishWithValues(new ArrayList());
		}
			else
		{
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(rollStatusForDefend());		
			addDefendButton();		
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			moveViewerTo(currentDefender);
		}
	}

	public void defendDidFinishWithValues(ArrayList results)
	{
		setDefendDiceResults(results);
		
		// resolve fills the popup with the hit or miss text; each end check replaces it with its
		// own final popup and ends the combat.
		resolve();

		if(checkWin()) return;
		if(checkLose()) return;
		if(checkDraw()) return;
		
		// When the fight goes on, the next pair is chosen and its attack prompt is appended under
		// the hit or miss text.
		setupNextRoundCombatants();
		
		BBUIPopupPanel.sharedPopupPanel.appendPopupContents("\n" + rollStatusForAttack());
		
		addAttackButton();
		addFitnessButton();
		addOptionsButton();

		moveViewerTo(currentAttacker);

		BBUIPopupPanel.sharedPopupPanel.showPopup();
		// A fitness bonus rolled before this exchange counted for both its attack and its defence;
		// clearing it here limits it to that one exchange.
		playerDiceResults.fitnessBonus = 0;	
	}

	public void setupNextRoundCombatants()
	{
		// Turn order is the player's side, then enemy1, then enemy2 when there are two enemies,
		// and then a new round. With the player, a living proxy and two enemies, the attackers run
		// proxy, player, enemy1, enemy2. Without the player, the proxy is followed directly by a
		// living enemy attacking it.
		if(currentAttacker == proxy)
		{		
			if(noPlayer)
			{
				if(enemy1.vitality > 0)
				{
					currentAttacker = enemy1;
				}
				else
				{
					currentAttacker = enemy2;
				}
				
				currentDefender = proxy;
				
			}
			else
			{
				currentAttacker = player;
				if(enemy1.vitality > 0)
				{
					currentDefender = enemy1;
				}
				else
				{
					currentDefender = enemy2;
				}
			}			
		}
		else if(currentAttacker == player)
		{
			if(enemy1.vitality > 0)
			{
				currentAttacker = enemy1;
			}
			else
			{
				currentAttacker = enemy2;
			}
			
			if(proxy.vitality > 0)
			{
				currentDefender = proxy;
			}
			else
			{
				currentDefender = player;
			}						
		}
		else if((currentAttacker == enemy1) && (storyLink.enemies.Count > 1))
		{
			currentAttacker = enemy2;
			
			if(proxy.vitality > 0)
			{
				currentDefender = proxy;
			}
			else
			{
				currentDefender = player;
			}						
		}
		else
		{
			newRound();
		}
	}

	public void newRound()
	{
		// Each round opens with the proxy attacking while it lives, otherwise the player, against
		// enemy1, or against enemy2 once enemy1 is down and a second enemy exists.
		roundCount++;

		currentAttacker = player;
		currentDefender = enemy1;

		playerCritical.SetActive(false);
		enemyCritical.SetActive(false);

		if(proxy.vitality > 0)
		{
			currentAttacker = proxy;
		}
		if((enemy1.vitality < 1) && (storyLink.enemies.Count > 1))
		{
			currentDefender = enemy2;
		}

		moveViewerTo(currentAttacker);
	}	

	public bool checkCritical()
	{
		// checks double six thing
		if((currentAttacker == enemy1) || (currentAttacker == enemy2))
		{
			if(playerDiceResults.fitnessBonus > 0)
			{
				return false;
			}

			if(enemyDiceResults.guaranteedHitVsDiceCount(currentDefender.defense))
			{
				critical = true;
				playerCritical.SetActive(true);
				return true;
			}
		}

		// The player's own dice are checked whoever attacked, and a critical here lights the
		// enemy-side indicator.
		if(playerDiceResults.guaranteedHitVsDiceCount(currentDefender.defense))
		{
			critical = true;
			enemyCritical.SetActive(true);
			return true;
		}

		return false;
	}

	public void resolve()
	{
		// A critical skips the die-by-die comparison. The player side's damage includes its
		// fitness bonus, so a total of 9 with a bonus of -1 deals 8, while an enemy's damage is
		// its plain dice total.
		if((currentAttacker == player) || (currentAttacker == proxy))
		{
			if(critical || playerDiceResults.doesHit(enemyDiceResults))
			{
				defenderWasHit(playerDiceResults.total + playerDiceResults.fitnessBonus);
				return;
			}			
		}
		else
		{
			if(critical || enemyDiceResults.doesHit(playerDiceResults))
			{
				defenderWasHit(enemyDiceResults.total);
				return;
			}					
		}
		
		defenderWasMissed();
	}

	public string rollStatusForAttack()
	{
		// Each message is a config template whose <insert> is replaced by a combatant name: the
		// opponent's for the player and enemies, and its own for the proxy.
		if(currentAttacker == player)
		{
			return BBConfigManager.instance.stringForKey("combat roll player attack").Replace("<insert>",currentDefender.combatantName);
		}
		else if(currentAttacker == proxy)
		{		
			return BBConfigManager.instance.stringForKey("combat roll proxy attack").Replace("<insert>",proxy.combatantName);
		}
		else
		{
			
			return BBConfigManager.instance.stringForKey("combat roll enemy attack").Replace("<insert>",currentAttacker.combatantName);
		}
	}

	public string rollStatusForDefend()
	{
		if(currentDefender == player)
		{	
			return BBConfigManager.instance.stringForKey("combat roll player defend").Replace("<insert>",currentAttacker.combatantName);
		}
		else if(currentDefender == proxy)
		{		
			return BBConfigManager.instance.stringForKey("combat roll proxy defend").Replace("<insert>",proxy.combatantName);
		}
		else
		{

			return BBConfigManager.instance.stringForKey("combat roll enemy defend").Replace("<insert>",currentDefender.combatantName);
		}
	}

	public GACombatant currentEnemy()
	{
		// Supplies the name shown in the win, lose and draw messages. It returns enemy1 while
		// enemy1 is alive or when there is only one enemy; otherwise it returns enemy2.
		if(secondEnemy) return enemy2;

		if(enemy1.vitality > 0)
		{
			return enemy1;			
		}
		else if(storyLink.enemies.Count < 2)
		{
			return enemy1;
		}
		else if(enemy2 != null)
		{
			return enemy2;
		}
		else
		{
			return null;
		}
	}

	public void defenderWasHit(int damage)
	{
		int totalDamage = damage;

		// The dice damage lands first, and a critical then adds the attacker's offence value on
		// top. With a total of 7 and an offence of 3, the defender loses 10 and the message shows
		// 10.
		currentDefender.vitality -= totalDamage;
		
		string s = string.Empty;

		if(critical)
		{
			
			int crit = currentAttacker.offense;
			
			// The critical line has its own <insert> filled with the bonus before the hit text is
			// appended, so the later Replace calls only touch the hit text.
			s += BBConfigManager.instance.stringForKey("combat roll critical status").Replace("<insert>",string.Empty + crit) + "\n";
			
			currentDefender.vitality -= crit;
			totalDamage += crit;
		}
			
		currentDefender.updateDisplay();

		// The player's hit message has no defeated variant; a player whose vitality drops to zero
		// is handled by checkLose.
		if(currentDefender == player)
		{
			s += BBConfigManager.instance.stringForKey("combat player hit");
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",string.Empty + totalDamage).Replace("<name>",currentDefender.combatantName));
		}
		else if(currentDefender == proxy)
		{
			if(proxy.vitality < 1)
			{
				s += BBConfigManager.instance.stringForKey("combat proxy defeated");
			}
			else
			{
				s += BBConfigManager.instance.stringForKey("combat proxy hit");
			}
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",string.Empty + totalDamage).Replace("<name>",currentDefender.combatantName));
		}
		else
		{
			if(currentDefender.vitality < 1)
			{
				s += BBConfigManager.instance.stringForKey("combat enemy defeated");
			}
			else
			{
				s += BBConfigManager.instance.stringForKey("combat enemy hit");
			}
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",string.Empty + totalDamage).Replace("<name>",currentDefender.combatantName));
		}
	}

	public void defenderWasMissed()
	{

		string s = string.Empty;

		// In every miss message, <insert> is the defender's name.
		if(currentDefender == player)
		{			
			s = BBConfigManager.instance.stringForKey("combat player miss");
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",currentDefender.combatantName));
			return;
		}	
		else if(currentDefender == proxy)
		{			
			s = BBConfigManager.instance.stringForKey("combat proxy miss");
		}
		else
		{			
			s = BBConfigManager.instance.stringForKey("combat enemy miss");
		}

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",currentDefender.combatantName));
	}

	public void clearIndicators()
	{
		fitnessBonusIndicator.gameObject.SetActive(false);
		enemyCritical.SetActive(false);
		playerCritical.SetActive(false);
	}

	public void playerFitness()
	{
		// Both dice displays and all indicators are cleared, and the fitness check rolls two dice
		// in the fitness texture or colour.
		playerDiceResults.reset();
		enemyDiceResults.reset();
		clearIndicators();
		if(customDiceTextures)
		{
			diceThrower.setAllDiceTexture(2);			
		}
		else
		{
			diceThrower.setAllDiceColor(fitnessDieColor);
		}

		rollWithMessage(2,"fitnessDidFinishWithValues");		
	}

	public void fitnessDidFinishWithValues(ArrayList results)
	{
		// The first two values are read as the two fitness dice.
		int d1 = (int)results[0];
		int d2 = (int)results[1];
		int rollTotal = d1 + d2;

		fitnessBonusIndicator.gameObject.SetActive(true);

		string s = string.Empty;

		// The roll passes only when it is strictly below fitness: with fitness 8, a roll of 7
		// gives +1 and a roll of 8 gives -1.
		if(rollTotal < player.fitness)
		{
			s = BBConfigManager.instance.stringForKey("combat fitness pass").Replace("<insert>",string.Empty + rollTotal);
			
			fitnessBonusIndicator.spriteName = "plus";

			playerDiceResults.fitnessBonus = 1;
		}
		else
		{
			s = BBConfigManager.instance.stringForKey("combat fitness fail").Replace("<insert>",string.Empty + rollTotal);
				
			fitnessBonusIndicator.spriteName = "minus";

			playerDiceResults.fitnessBonus = -1;
		}

		// Each attempt costs one fitness point, pass or fail.
		player.fitness--;
		player.updateDisplay();

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(s.Replace("<insert>",currentDefender.combatantName));

		// Only the attack button follows, so a second fitness roll cannot come before this attack.
		addAttackButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void showCombatOptions()
	{
		Debug.Log("showCombatOptions");
		// Both messages go to this object's other components, and none of them has to answer.
		gameObject.SendMessage("popup",SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("externalTrigger",SendMessageOptions.DontRequireReceiver);
	}

	public void combatOptionsDidClose()
	{
		// Using an item from the options changed this popup, so the turn is shown again.
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(rollStatusForAttack());
		addAttackButton();
		addFitnessButton();
		addOptionsButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();		
	}

	public void addAttackButton()
	{
		// Resets the popup to a single button so that it always sits in slot 0.
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("combat roll attack"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"attackRoll",gameObject);
	}

	public void addDefendButton()
	{
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("combat roll defend"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"defendRoll",gameObject);
	}
	
	public void addFitnessButton()
	{
		// Offered only when the player takes part in the current exchange and has more than 2
		// fitness, so the roll costs a point from at least 3.
		if(noPlayer) return;

		if((currentAttacker == player) || (currentDefender == player))
		{
			if(player.fitness > 2)
			{
				// The post-increment returns the next free slot index and grows the count by one.
				int i = BBUIPopupPanel.sharedPopupPanel.buttonCount++;
				
				BBUIPopupPanel.sharedPopupPanel.setButtonLabel(i,BBConfigManager.instance.stringForKey("combat roll fitness"));
				BBUIPopupPanel.sharedPopupPanel.setButtonAction(i,"playerFitness",gameObject);
			}
		}
	}

	public void addOptionsButton()
	{
		Debug.Log("add options button");

		// Appended after whatever buttons are already set.
		int i = BBUIPopupPanel.sharedPopupPanel.buttonCount++;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(i,BBConfigManager.instance.stringForKey("combat roll options"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(i,"showCombatOptions",gameObject);
	}	

	public void moveViewerTo(GACombatant combatant)
	{
		// Tweens the viewer over 0.45 seconds to the combatant's local position.
		battleViewer.transform.localPositionTo(0.45f,combatant.gameObject.transform.localPosition);
	}

	public bool checkWin()
	{
		// An enemy counts as dead once its vitality is at or below the configured death vitality;
		// both enemy1 and a non-null enemy2 must be dead to win.
		int deathVitality = BBConfigManager.instance.intForKey("GA Combat enemy death vitality");

		if(enemy1.vitality > deathVitality) 
		{
			return false;
		}
		else if((enemy2 != null) && (enemy2.vitality > deathVitality)) 
		{
			return false;
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("combat win").Replace("<insert>",currentEnemy().combatantName));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("combat win ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);

		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		// The outcome is passed to the story link as a WIN, LOSE or DRAW pickup, and its popup
		// button leads to finalTap.
		storyLink.pickupLinkItem("WIN");

		didWin = true;

		return true;
	}

	public bool checkLose()
	{
		// Without the player, a living proxy keeps the fight going; the player's own vitality is
		// then checked as well.
		if(noPlayer)
		{
			if(proxy.vitality > 0) return false;
		}
		
		if(player.vitality > 0) return false;
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("combat lose").Replace("<insert>",currentEnemy().combatantName));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("combat lose ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		storyLink.pickupLinkItem("LOSE");

		return true;
	}

	public bool checkDraw()
	{
		// A link round count of zero or less means no limit. With a limit of 3, newRound sets the
		// count to 3 at the start of round 3, and the first exchange there that neither wins nor
		// loses ends as a draw.
		if(storyLink.roundCount <= 0) return false;

		if(storyLink.roundCount > roundCount) return false;

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("combat draw").Replace("<insert>",currentEnemy().combatantName));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("combat draw ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		storyLink.pickupLinkItem("DRAW");

		return true;
	}

	public string finalSoundName()
	{
		string soundKey = "combat lose sound";
		
		if(didWin == true)
		{
			soundKey = "combat win sound";
		}
		
		// A null string means no sound is configured; otherwise one entry of the configured array
		// is picked, since the integer Range excludes its maximum.
		if(BBConfigManager.instance.stringForKey(soundKey) == null)
		{
			return null;
		}
		
		string[] soundNames = BBConfigManager.instance.stringArrayForKey(soundKey);
		
		int rand = UnityEngine.Random.Range(0,soundNames.Length);
		
		return soundNames[rand];

	}

	public void finalTap()
	{	
		diceThrower.reset();

		string theSound = finalSoundName();

		GameObject soundFX = GameObject.Find("SoundFX");
		
		if((theSound != null) && (soundFX != null))
		{
			soundFX.SendMessage("playSoundWithName",theSound,SendMessageOptions.DontRequireReceiver);
		}
		
		SendMessage("hideCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		BBMasterLayout layout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
				
		// The character's inventory is updated before the layout is told the roll is complete.
		applyResultsToCharacter();
		
		layout.rollDidComplete();

		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");

		// These removals match the observers added in startCombat.
		BBNotificationServer.instance.removeObserver(gameObject,"BBItemWasUsedNotification");
		BBNotificationServer.instance.removeObserver(gameObject,"BBItemWillBeUsedNotification");

		BBNotificationServer.instance.postNotification("BBShowPageMarkerNotification");

		BBNotificationServer.instance.postNotification("BBCloseCombatNotification");
	}

	public void BBItemWasUsedNotification()
	{
		// After an item is used, the character's life stat is taken as correct and copied back
		// into the fight.
		BBInventoryItem lifeStat = character.firstItemOfType("lifeStat");
		
		player.vitality = lifeStat.quantity;
		
		player.updateDisplay();

	}

	public void BBItemWillBeUsedNotification()
	{
		BBInventoryItem lifeStat = character.firstItemOfType("lifeStat");

		// Before an item is used, the fight's vitality is written to the life stat so the item
		// acts on the current value; a negative value is raised to zero.
		lifeStat.resetQuantity(player.vitality);
		
		if(lifeStat.quantity < 0)
		{
			lifeStat.resetQuantity(0);
		}
	}

	public void applyResultsToCharacter()
	{
		BBInventoryItem lifeStat = character.firstItemOfType("lifeStat");
		
		// A fight without the player leaves the player's life as it was.
		if(!noPlayer) lifeStat.resetQuantity(player.vitality);
		
		// A negative life stat is raised to zero.
		if(lifeStat.quantity < 0)
		{
			lifeStat.resetQuantity(0);
		}
		
		// Each enemy fought is given to the character as a hidden item named by its game ID.
		BBInventoryItem enemyItem1 = new BBInventoryItem(enemy1GameID,"hidden",enemy1GameID);
		
		character.pickupItem(enemyItem1);
		
		if(enemy2GameID.Length > 0)
		{
			BBInventoryItem enemyItem2 = new BBInventoryItem(enemy2GameID,"hidden",enemy2GameID);

			character.pickupItem(enemyItem2);
		}

		if(proxy == null)
		{
			return;
		}
		
		// The proxy's remaining vitality becomes the held item's quantity; when the character
		// holds no item with that ID, nothing changes.
		BBInventoryItem proxyItem = character.inventoryItem(proxy.proxyID);
		
		if(proxyItem == null)
		{
			return;
		}
		
		proxyItem.resetQuantity(proxy.vitality);
	}

}
