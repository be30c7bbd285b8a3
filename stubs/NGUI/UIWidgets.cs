// Stand-in for the NGUI UI library's widgets: they hold their values, and a widget's size is its transform's scale. Plain working replacement, not NGUI's code.
using System.Text;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Nothing is drawn, so only sprites change here (to their native size).</summary>
	public virtual void MakePixelPerfect() {}

	public void MarkAsChanged() {}
}

/// <summary>
/// Text widget. Metrics (UIFont): each char 0.5 font units wide, each line 1 unit high; the label's
/// localScale turns font units into its parent's units. With lineWidth > 0, words are wrapped so that
/// no line is wider than lineWidth (chars * 0.5 * localScale.x), a single longer word keeps its own line.
/// </summary>
public class UILabel : UIWidget
{
	public UIFont font;
	public string text = "";
	public int lineWidth;

	public string processedText
	{
		get
		{
			string all = text == null ? "" : text;
			float charWidth = UIFont.glyphWidth * transform.localScale.x;
			if (lineWidth <= 0 || charWidth <= 0) return all;
			StringBuilder result = new StringBuilder();
			foreach (string paragraph in all.Split('\n'))
			{
				if (result.Length > 0) result.Append('\n');
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					if (line == null) line = word;
					else if ((line.Length + 1 + word.Length) * charWidth > lineWidth)
					{
						result.Append(line).Append('\n');
						line = word;
					}
					else line += " " + word;
				}
				result.Append(line);
			}
			return result.ToString();
		}
	}

	/// <summary>Printed size of processedText in font units (localScale turns it into the parent's units).</summary>
	public Vector2 relativeSize { get { return UIFont.measure(processedText); } }
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>Every sprite's native size is 64 x 64.</summary>
	public override void MakePixelPerfect()
	{
		transform.localScale = new Vector3(64, 64, 1);
	}
}

public class UITexture : UIWidget
{
	Material mMaterial;

	public Material material
	{
		get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; }
		set { mMaterial = value; }
	}

	public Texture mainTexture
	{
		get { return material.mainTexture; }
		set { material.mainTexture = value; }
	}
}

/// <summary>Fixed glyph metrics: each char glyphWidth wide, each '\n'-separated line lineHeight high.
/// Colour codes are not stripped (no encoding).</summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { Uncolored }

	internal const float glyphWidth = 0.5f;
	internal const float lineHeight = 1f;

	/// <summary>Held only (BBMasterLayout sets the engine font here).</summary>
	public Font dynamicFont;

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return measure(text);
	}

	internal static Vector2 measure(string text)
	{
		string[] lines = (text == null ? "" : text).Split('\n');
		int widest = 0;
		foreach (string line in lines) if (line.Length > widest) widest = line.Length;
		return new Vector2(widest * glyphWidth, lines.Length * lineHeight);
	}
}
