using UnityEngine;

/// <summary>
/// The combat options on GACombatController's object: its options button opens optionsPanel on the
/// usable items; the panel's close button hides it (closeOptions) and, through BBNotifyGACombatAction,
/// brings the fight back.
/// </summary>
public class GACombatOptions : MonoBehaviour
{
	public GameObject optionsPanel;

	public void popup()
	{
		optionsPanel.SetActive(true);
		optionsPanel.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
	}

	public void closeOptions()
	{
		optionsPanel.SetActive(false);
	}
}
