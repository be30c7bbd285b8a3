using UnityEngine;
using System.Collections;

/// <summary>
/// One side of a fight (the player, an enemy or the player's proxy); label shows its name and
/// vitality.
/// </summary>
public class GACombatant : MonoBehaviour
{
	public int offense;
	public int defense;
	public int vitality;
	public int fitness;
	public string combatantName = string.Empty;
	public string proxyID = string.Empty;

	public UILabel label;

	/// <summary>
	/// All to zero, so an unused second enemy or proxy never blocks a win or takes a turn.
	/// </summary>
	public void reset()
	{
		offense = defense = vitality = fitness = 0;
		combatantName = string.Empty;
		proxyID = string.Empty;
		label.text = string.Empty;
	}

	public void setCharacter(BBCharacter character)
	{
		vitality = character.firstItemOfType("lifeStat").quantity;
		fitness = character.inventoryItem("fitness").quantity;
		offense = character.inventoryItem("offense").quantity;
		defense = character.inventoryItem("defense").quantity;
		combatantName = character.name();
		updateDisplay();
	}

	public void setEnemyRecord(Hashtable record)
	{
		combatantName = record["name"] as string;
		offense = BBSystemHelper.intFromHashObject(record["offense"]);
		defense = BBSystemHelper.intFromHashObject(record["defense"]);
		vitality = BBSystemHelper.intFromHashObject(record["vitality"]);
		updateDisplay();
	}

	/// <summary>
	/// The proxy fights with its book item's name, offense and defense; its quantity is its vitality.
	/// </summary>
	public void setProxy(BBInventoryItem item)
	{
		setEnemyRecord(BBGameController.instance.book.gameObjectWithID(item.gameID));
		vitality = item.quantity;
		proxyID = item.gameID;
		updateDisplay();
	}

	public void updateDisplay()
	{
		label.text = combatantName + "\n" + vitality;
	}
}
