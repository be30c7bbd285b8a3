using UnityEngine;

/// <summary>
/// One text font style the reader can pick: its regular, bold and italic fonts, and the key that
/// names it in the configuration ("&lt;fontKey&gt; font name").
/// </summary>
[System.Serializable]
public class BBFontSet
{
	public Font regular;
	public Font bold;
	public Font italic;
	public string fontKey;
}
