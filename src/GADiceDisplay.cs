using UnityEngine;

/// <summary>
/// One die face of GACombatDiceResults: a UISprite named "die" plus its value, drawn small or big.
/// </summary>
public class GADiceDisplay : MonoBehaviour
{
	public bool isSmall;
	public float smallSize = 40.0f;
	public float bigSize = 60.0f;

	public void setValue(int value)
	{
		GetComponent<UISprite>().spriteName = "die" + value;
	}

	public void redraw()
	{
		float size = isSmall ? smallSize : bigSize;
		transform.localScale = new Vector3(size, size, 1.0f);
	}
}
