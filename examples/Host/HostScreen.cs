/*
 * Builds a text picture of the scene by walking each root's hierarchy and sorting what it meets
 * into five buffers (body text, popup, links, images, touch targets), which show then joins under
 * a header line. show must run before walk or line, because it rebuilds keys, the name#k labels
 * the link and click branches look up, and resets the buffers and the pending line. find counts
 * objects in the same activeObjects order that keys is built from, so a label printed by show
 * leads back to the same object if nothing is switched on or off in between. Body lines wait in
 * lastLine so that neighbouring labels can be merged before flush writes them.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What the screen shows, as text: every active, visible, on-screen UILabel and TextMesh in hierarchy
/// order (a clickable object, one with a collider, as "[name] its text"), the open popup with its
/// numbered buttons, the page's links, the images and the dice. Objects sharing a name are told apart
/// as name#k (k-th active one in hierarchy order), the form `click` accepts.
/// </summary>
public static class HostScreen
{
	/// <summary>
	/// Object to printed label, built again by every show call.
	/// </summary>
	static Dictionary<GameObject, string> keys;
	static StringBuilder text, popup, links, images, other;
	/// <summary>
	/// The pending body line, with the parent and rounded height it was placed at; line compares a
	/// new label against these to decide whether to merge.
	/// </summary>
	static string lastLine;
	static Transform lastParent;
	static float lastY;

	/// <summary>Every active object, roots in creation order, children in order.</summary>
	public static List<GameObject> activeObjects()
	{
		List<GameObject> list = new List<GameObject>();
		// Only roots start a recursion, so each object is reached once, through its parent.
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null) collect(go.transform, list);
		return list;
	}

	static void collect(Transform t, List<GameObject> list)
	{
		// activeSelf is checked rather than activeInHierarchy, and an inactive object stops the
		// recursion, so its whole subtree is left out.
		if (!t.gameObject.activeSelf) return;
		list.Add(t.gameObject);
		foreach (Transform child in t) collect(child, list);
	}

	/// <summary>The active object called name, or name#k for the k-th of several; a bare number n means popup button n.</summary>
	public static GameObject find(string name)
	{
		int n;
		// A bare number becomes a popup button name, e.g. "2" becomes "AutoplayPopupButton_2".
		if (int.TryParse(name, out n)) name = "AutoplayPopupButton_" + n;
		int k = 1;
		int hash = name.LastIndexOf('#');
		// hash > 0 keeps a name that starts with '#' whole. A suffix that is not a number leaves k
		// at 0, so --k never reaches 0 and null is returned.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
		foreach (GameObject go in activeObjects())
			if (go.name == name && --k == 0) return go;
		return null;
	}

	public static Vector3 screenPosition(GameObject go)
	{
		// The object tagged UICamera is preferred over Camera.main. With no camera at all the
		// world position comes back unchanged, and onScreen then tests world coordinates against
		// the screen size.
		GameObject camObject = GameObject.FindGameObjectWithTag("UICamera");
		Camera cam = camObject != null ? camObject.GetComponent<Camera>() : Camera.main;
		if (cam == null) return go.transform.position;
		return cam.WorldToScreenPoint(go.transform.position);
	}

	static bool onScreen(GameObject go)
	{
		Vector3 p = screenPosition(go);
		// The 2-pixel margin still counts objects that sit exactly on the screen edge.
		return p.x >= -2 && p.y >= -2 && p.x <= Screen.width + 2 && p.y <= Screen.height + 2;
	}

	public static string show()
	{
		List<GameObject> active = activeObjects();
		keys = new Dictionary<GameObject, string>();
		Dictionary<string, int> seen = new Dictionary<string, int>();
		Dictionary<string, int> total = new Dictionary<string, int>();
		// Names are counted first so that only repeated names get a #k suffix: three "Label"
		// objects become Label#1 to Label#3, while a single "Back" stays "Back".
		foreach (GameObject go in active) total[go.name] = total.ContainsKey(go.name) ? total[go.name] + 1 : 1;
		foreach (GameObject go in active)
		{
			seen[go.name] = seen.ContainsKey(go.name) ? seen[go.name] + 1 : 1;
			keys[go] = total[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name;
		}
		text = new StringBuilder();
		popup = new StringBuilder();
		links = new StringBuilder();
		images = new StringBuilder();
		other = new StringBuilder();
		lastLine = null;
		// With lastParent null, the first line call cannot merge with anything left over from an
		// earlier show.
		lastParent = null;
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null) walk(go.transform, 1f);
		// line only writes a pending line when a different one arrives, so the last one is written
		// here.
		flush();
		StringBuilder s = new StringBuilder();
		s.Append("== ").Append(Application.loadedLevelName);
		BBPageFlipper flipper = Object.FindObjectOfType(typeof(BBPageFlipper)) as BBPageFlipper;
		// pageIndex starts at zero and is shown counting from one.
		if (flipper != null) s.Append("  page ").Append(flipper.pageIndex + 1).Append('/').Append(flipper.masterLayout.pageCount);
		s.Append("  t=").Append(Time.time.ToString("0.0")).Append("s\n");
		s.Append(text);
		if (popup.Length > 0) s.Append("popup:").Append(popup);
		if (links.Length > 0) s.Append("links:\n").Append(links);
		if (images.Length > 0) s.Append("images:").Append(images).Append('\n');
		if (other.Length > 0) s.Append("touch:").Append(other).Append('\n');
		return s.ToString();
	}

	/// <summary>scale is the product of the ancestors' scales: a panel collapsed to nothing hides what it holds.</summary>
	static void walk(Transform t, float scale)
	{
		GameObject go = t.gameObject;
		// For example, inherited scale 1 under a parent scaled to 0.005 gives 0.005 < 0.01, so
		// that subtree is skipped.
		if (!go.activeSelf || Mathf.Abs(scale) < 0.01f) return;
		// The smaller axis is used, so a panel squashed flat on either x or y counts as collapsed.
		float childScale = scale * Mathf.Min(Mathf.Abs(t.localScale.x), Mathf.Abs(t.localScale.y));
		BBUIPopupPanel panel = go.GetComponent<BBUIPopupPanel>();
		if (panel != null)
		{
			// The panel gets its own inherited scale, not childScale, and its subtree is not
			// walked further.
			showPopup(panel, scale);
			return;
		}
		if (go.GetComponent<BBStoryLinkAction>() != null)
		{
			// The link's whole subtree text becomes its caption and is not walked again, so those
			// labels do not also print as body text.
			if (onScreen(go)) links.Append("  [").Append(keys[go]).Append("] ").Append(textUnder(t)).Append('\n');
			return;
		}
		image(go);
		// A clickable object's children are only scanned for images, not walked, so their labels
		// are not repeated. An object with no caption and no sprite is listed under touch: by its
		// key.
		if (go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled && onScreen(go))
		{
			string caption = textUnder(t);
			if (caption.Length == 0) caption = spriteUnder(t);
			UICheckbox box = go.GetComponent<UICheckbox>();
			if (box != null) caption = (box.isChecked ? "[x] " : "[ ] ") + caption;
			if (caption.Length == 0) other.Append(' ').Append(keys[go]);
			else line("[" + keys[go] + "] " + caption, t.parent, Mathf.Round(t.position.y));
			foreach (Transform child in t) imagesUnder(child);
			return;
		}
		string own = ownText(go);
		if (own.Length > 0 && onScreen(go)) line(own, t.parent, Mathf.Round(t.position.y));
		// Plain labels print above; walking continues into the children with this object's scale
		// included.
		foreach (Transform child in t) walk(child, childScale);
	}

	/// <summary>Labels side by side (same parent, same height) print as one line, as laid-out words do.</summary>
	static void line(string s, Transform parent, float y)
	{
		// Labels merge only when they share a non-null parent and the same rounded y.
		if (parent != null && parent == lastParent && y == lastY && lastLine != null)
		{
			int lineStart = lastLine.LastIndexOf('\n') + 1;
			// Wrapping is measured from the last newline: a 95-character line plus an 8-character
			// label makes 103 > 100, so the label starts a new indented line.
			lastLine += (lastLine.Length - lineStart + s.Length > 100 ? "\n  " : " ") + s;
			return;
		}
		flush();
		lastLine = s;
		lastParent = parent;
		lastY = y;
	}

	static void flush()
	{
		if (lastLine != null) text.Append("  ").Append(lastLine).Append('\n');
		lastLine = null;
	}

	static string ownText(GameObject go)
	{
		UILabel label = go.GetComponent<UILabel>();
		TextMesh mesh = go.GetComponent<TextMesh>();
		string s = label != null ? label.text : mesh != null ? mesh.text : null;
		// Empty lines are dropped and the rest joined, so "A\n\nB" becomes "A / B".
		return s == null ? "" : string.Join(" / ", s.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries)).Trim();
	}

	/// <summary>The visible text on an object and its active children, joined.</summary>
	static string textUnder(Transform t)
	{
		// Only activeSelf is checked here; screen position and scale are ignored.
		if (!t.gameObject.activeSelf) return "";
		string s = ownText(t.gameObject);
		foreach (Transform child in t)
		{
			string more = textUnder(child);
			if (more.Length > 0) s = s.Length > 0 ? s + " " + more : more;
		}
		return s;
	}

	/// <summary>An active sprite's name on the object or below, as "(name)": a button showing a picture.</summary>
	static string spriteUnder(Transform t)
	{
		if (!t.gameObject.activeSelf) return "";
		UISprite sprite = t.GetComponent<UISprite>();
		// Search is depth-first and the first sprite with a name wins.
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) return "(" + sprite.spriteName + ")";
		foreach (Transform child in t)
		{
			string s = spriteUnder(child);
			if (s.Length > 0) return s;
		}
		return "";
	}

	static void showPopup(BBUIPopupPanel panel, float scale)
	{
		// A popup whose panel is scaled below 0.5 in y, for example halfway through an opening
		// animation at 0.3, is left out.
		if (scale * Mathf.Abs(panel.panelToPop.transform.localScale.y) < 0.5f) return;
		popup.Append(' ').Append(panel.contentsLabel.text.Replace("\n", "\n  ")).Append('\n');
		if (panel.inputField.gameObject.activeSelf)
			popup.Append("  input: ").Append(panel.inputString()).Append("  (type TEXT)\n");
		for (int i = 0; i < panel.buttons.Length; i++)
		{
			GameObject b = panel.buttons[i].gameObject;
			if (b.activeSelf && b.name.StartsWith("AutoplayPopupButton_"))
				popup.Append("  [").Append(i).Append("] ").Append(textUnder(b.transform)).Append('\n');
		}
	}

	static void imagesUnder(Transform t)
	{
		if (!t.gameObject.activeSelf) return;
		image(t.gameObject);
		foreach (Transform child in t) imagesUnder(child);
	}

	static void image(GameObject go)
	{
		// Inline image, dice display, rolling die, texture and renderer are tested in that order,
		// and the first one that matches ends the check.
		BBInlineImage inline = go.GetComponent<BBInlineImage>();
		if (inline != null)
		{
			images.Append(' ').Append(inline.imageName).Append(' ').Append(inline.finalWidth).Append('x').Append(inline.finalHeight);
			return;
		}
		GADiceDisplay die = go.GetComponent<GADiceDisplay>();
		if (die != null)
		{
			images.Append(" die:").Append(go.GetComponent<UISprite>().spriteName);
			return;
		}
		if (go.GetComponent<BBDie>() != null)
		{
			images.Append(" (die rolling)");
			return;
		}
		UITexture texture = go.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null && onScreen(go))
		{
			images.Append(' ').Append(texture.mainTexture.name);
			return;
		}
		Renderer r = go.GetComponent<Renderer>();
		Transform parent = go.transform.parent;
		// Parts under an inline image are not listed again by their renderers.
		if (parent != null && parent.GetComponent<BBInlineImage>() != null) return;
		// Renderers of text meshes and dice are excluded here.
		if (r != null && go.GetComponent<TextMesh>() == null && go.GetComponent<BBDie>() == null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null && onScreen(go))
			images.Append(' ').Append(go.name).Append('=').Append(r.sharedMaterial.mainTexture.name);
	}
}
