// Stand-in for the NGUI UI library's panels, tables and controls: they hold their values and send NGUI's messages. Plain working replacement, not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// <summary>
/// Lays out its active children row by row, columns per row (0 = one row). Each cell's box is the
/// child's widget bounds; a column is as wide as its widest cell, a row as high as its highest, and
/// every cell gets padding on each side. The first cell's top-left corner is at (padding.x, -padding.y).
/// </summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionOnStart = true;

	void Start()
	{
		if (repositionOnStart) Reposition();
	}

	public void Reposition()
	{
		List<Transform> kids = new List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) kids.Add(child);
		if (kids.Count == 0) return;
		int cols = columns > 0 ? columns : kids.Count;
		int rows = (kids.Count + cols - 1) / cols;
		Bounds[] cells = new Bounds[kids.Count];
		float[] widths = new float[cols];
		float[] heights = new float[rows];
		for (int i = 0; i < kids.Count; i++)
		{
			cells[i] = NGUIMath.widgetBounds(kids[i], kids[i].localScale);
			if (cells[i].size.x > widths[i % cols]) widths[i % cols] = cells[i].size.x;
			if (cells[i].size.y > heights[i / cols]) heights[i / cols] = cells[i].size.y;
		}
		float x = 0, y = 0;
		for (int i = 0; i < kids.Count; i++)
		{
			if (i > 0 && i % cols == 0)
			{
				x = 0;
				y += heights[i / cols - 1] + padding.y * 2;
			}
			Vector3 position = kids[i].localPosition;
			position.x = x + padding.x - cells[i].min.x;
			position.y = -y - padding.y - cells[i].max.y;
			kids[i].localPosition = position;
			x += widths[i % cols] + padding.x * 2;
		}
	}
}

/// <summary>The typed text lives in the first child UILabel's text.</summary>
public class UIInput : MonoBehaviour
{
	public string text
	{
		get { return label().text; }
		set { label().text = value; }
	}

	UILabel label()
	{
		foreach (Transform child in transform)
		{
			UILabel l = child.GetComponent<UILabel>();
			if (l != null) return l;
		}
		return null;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
}

/// <summary>On OnClick sends functionName to target with the button's GameObject.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Before Start, isChecked only stores the state. After Start, each change (from code or from an
/// OnClick, which toggles it) sends OnActivate(isChecked) to its own object.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (mStarted) SendMessage("OnActivate", mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		mStarted = true;
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}

/// <summary>The host sets lastTouchPosition before it sends OnPress.</summary>
public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
}
