using UnityEngine;
using System.Collections;

/// <summary>
/// Throws up to dice.Length dice: they roll for rollTime, settle, hide, and rollDelegate gets
/// delegateMessage with the ArrayList of their int values.
/// </summary>
public class BBDiceThrower : MonoBehaviour
{
	public BBDie[] dice;
	public Texture[] diceTextures;
	public float rollTime = 1.0f;

	public GameObject rollDelegate;
	public string delegateMessage;

	int diceCount;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBResetDiceNotification");
		reset();
	}

	public void BBResetDiceNotification()
	{
		reset();
	}

	public void reset()
	{
		StopCoroutine("rollDice");
		foreach (BBDie die in dice)
		{
			die.gameObject.SetActive(false);
		}
	}

	public void throwDice(int count)
	{
		reset();
		diceCount = count;
		StartCoroutine("rollDice");
	}

	IEnumerator rollDice()
	{
		for (int i = 0; i < diceCount; i++)
		{
			dice[i].gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(rollTime);

		ArrayList values = new ArrayList();
		for (int i = 0; i < diceCount; i++)
		{
			values.Add(dice[i].settle());
		}

		rollDelegate.SendMessage(delegateMessage, values, SendMessageOptions.DontRequireReceiver);
	}

	public void setAllDiceColor(Color color)
	{
		foreach (BBDie die in dice)
		{
			die.renderer.material.color = color;
		}
	}

	/// <summary>
	/// 0 is the player's dice, 1 the enemy's, 2 the fitness dice.
	/// </summary>
	public void setAllDiceTexture(int index)
	{
		foreach (BBDie die in dice)
		{
			die.renderer.material.mainTexture = diceTextures[index];
		}
	}
}
