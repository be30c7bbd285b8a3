// Stand-in for the NGUI UI library's static helpers (NGUITools, NGUIMath). Plain working replacement, not NGUI's code.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates prefab under parent with zero local position, unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Bounds, in root's local space, of every UIWidget on root and its active descendants. A widget is
	/// a flat unit square around its transform's origin, so in its parent it spans localScale around
	/// localPosition. Rotation is ignored. No widget: zero bounds.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		return widgetBounds(root, Vector3.one);
	}

	/// <summary>Same, with root's local space scaled by rootScale (UITable uses the child's scale).</summary>
	internal static Bounds widgetBounds(Transform root, Vector3 rootScale)
	{
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool found = false;
		add(root, Vector3.zero, rootScale, ref found, ref min, ref max);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	static void add(Transform t, Vector3 offset, Vector3 scale, ref bool found, ref Vector3 min, ref Vector3 max)
	{
		if (t.gameObject.GetComponent<UIWidget>() != null)
		{
			Vector3 half = new Vector3(System.Math.Abs(scale.x) * 0.5f, System.Math.Abs(scale.y) * 0.5f, 0);
			Vector3 low = offset - half, high = offset + half;
			if (!found)
			{
				min = low;
				max = high;
				found = true;
			}
			min = new Vector3(System.Math.Min(min.x, low.x), System.Math.Min(min.y, low.y), System.Math.Min(min.z, low.z));
			max = new Vector3(System.Math.Max(max.x, high.x), System.Math.Max(max.y, high.y), System.Math.Max(max.z, high.z));
		}
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition, s = child.localScale;
			add(child, offset + new Vector3(scale.x * p.x, scale.y * p.y, scale.z * p.z),
				new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z), ref found, ref min, ref max);
		}
	}
}
