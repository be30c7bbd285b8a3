using UnityEngine;

/// <summary>
/// The combat options on GACombatController's object: its options button pops optionsPanel (a UIPanel)
/// open on the usable items; the panel's close button collapses it again (closeOptions) and, through
/// BBNotifyGACombatAction, brings the fight back once it has closed.
/// </summary>
public class GACombatOptions : MonoBehaviour
{
	public GameObject optionsPanel;

	public void popup()
	{
		optionsPanel.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		BBPopupper.lerpPop(optionsPanel.transform);
	}

	public void closeOptions()
	{
		BBPopupper.lerpUnpop(optionsPanel.transform);
	}
}
