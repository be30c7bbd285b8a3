using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Configuration in four layers, a later one winning: base (per language, from Resources
/// "Config/config_&lt;language&gt;"), game (the book's engineConfig), book (gameLevelConfig and
/// bookLevelConfig items) and temp (section config chunks, free choice). A missing string is null,
/// a missing number 0, a missing bool false. Every key asked for is remembered with its value for
/// writeUsedConfigsToDisk.
/// </summary>
public class BBConfigManager {

	static BBConfigManager sharedInstance;

	public static BBConfigManager instance
	{
		get {
			if (sharedInstance == null) {
				sharedInstance = new BBConfigManager();
			}
			return sharedInstance;
		}
	}

	Hashtable baseConfig;
	Hashtable gameConfig = new Hashtable();
	Hashtable bookConfig = new Hashtable();
	Hashtable tempConfig = new Hashtable();
	Hashtable usedConfigs = new Hashtable();

	BBConfigManager()
	{
		loadBaseConfig();
	}

	void loadBaseConfig()
	{
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		TextAsset config = Resources.Load("Config/config_" + language) as TextAsset;
		baseConfig = (Hashtable)BBJSONParser.JsonDecode(config.text);
	}

	/// <summary>
	/// Stores the language where the rest of the code reads it and reloads the base layer.
	/// </summary>
	public void changeLanguage(string language)
	{
		PlayerPrefs.SetString("au.com.privivel.language", language);
		loadBaseConfig();
	}

	/// <summary>
	/// Clears the game and book layers before a book adds its own entries.
	/// </summary>
	public void resetBookConfig()
	{
		gameConfig.Clear();
		bookConfig.Clear();
	}

	public void resetTempConfig()
	{
		tempConfig.Clear();
	}

	public void addGameConfigEntries(Hashtable entries)
	{
		addEntries(gameConfig, entries);
	}

	public void addBookConfigEntries(Hashtable entries)
	{
		addEntries(bookConfig, entries);
	}

	public void addTempConfigEntries(Hashtable entries)
	{
		addEntries(tempConfig, entries);
	}

	static void addEntries(Hashtable layer, Hashtable entries)
	{
		foreach (DictionaryEntry entry in entries) {
			layer[entry.Key] = entry.Value;
		}
	}

	public bool containsKey(string key)
	{
		return valueForKey(key) != null;
	}

	object valueForKey(string key)
	{
		object value = null;
		foreach (Hashtable layer in new Hashtable[] {tempConfig, bookConfig, gameConfig, baseConfig}) {
			if (layer.ContainsKey(key)) {
				value = layer[key];
				break;
			}
		}
		usedConfigs[key] = value;
		return value;
	}

	/// <summary>
	/// Null when absent; other values as text, e.g. the number 3 as "3".
	/// </summary>
	public string stringForKey(string key)
	{
		object value = valueForKey(key);
		return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public int intForKey(string key)
	{
		return BBSystemHelper.intFromHashObject(valueForKey(key));
	}

	public float floatForKey(string key)
	{
		object value = valueForKey(key);
		return value == null ? 0f : (float)Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "YES", "true" and "1" (any case), true and the number 1 are true.
	/// </summary>
	public bool boolForKey(string key)
	{
		string value = Convert.ToString(valueForKey(key), CultureInfo.InvariantCulture).ToLower();
		return value == "yes" || value == "true" || value == "1";
	}

	/// <summary>
	/// A list value, or a comma separated string, as trimmed strings; null when absent.
	/// </summary>
	public string[] stringArrayForKey(string key)
	{
		object value = valueForKey(key);
		if (value == null) {
			return null;
		}
		ArrayList list = value as ArrayList;
		if (list == null) {
			list = new ArrayList(Convert.ToString(value, CultureInfo.InvariantCulture).Split(','));
		}
		string[] strings = new string[list.Count];
		for (int i = 0; i < list.Count; i++) {
			strings[i] = Convert.ToString(list[i], CultureInfo.InvariantCulture).Trim();
		}
		return strings;
	}

	public ArrayList arrayListForKey(string key)
	{
		return valueForKey(key) as ArrayList;
	}

	public Hashtable hashtableForKey(string key)
	{
		return valueForKey(key) as Hashtable;
	}

	/// <summary>
	/// "r,g,b" or "r,g,b,a" with components from 0 to 1; white when absent.
	/// </summary>
	public Color colorForKey(string key)
	{
		string value = stringForKey(key);
		if (value == null) {
			return Color.white;
		}
		float[] c = numbersFromString(value);
		return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
	}

	/// <summary>
	/// "x,y,z"; zero when absent.
	/// </summary>
	public Vector3 vector3ForKey(string key)
	{
		string value = stringForKey(key);
		if (value == null) {
			return Vector3.zero;
		}
		float[] v = numbersFromString(value);
		return new Vector3(v[0], v[1], v[2]);
	}

	/// <summary>
	/// "{width,height}" (braces optional), as image sizes are written.
	/// </summary>
	public static Vector2 vector2FromString(string text)
	{
		float[] v = numbersFromString(text);
		return new Vector2(v[0], v[1]);
	}

	static float[] numbersFromString(string text)
	{
		string[] parts = text.Trim('{', '}', '(', ')', ' ').Split(',');
		float[] numbers = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			numbers[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		return numbers;
	}

	/// <summary>
	/// True when a filter chunk hides what follows it. Its value is a config key, passing when that
	/// key reads true, or "key=value", passing when the key's text equals value. An empty value
	/// ends the filter.
	/// </summary>
	public static bool checkFilter(Hashtable chunk)
	{
		string filter = chunk["value"] as string;
		if (filter == null || filter.Length == 0) {
			return false;
		}
		string[] pair = filter.Split('=');
		if (pair.Length == 1) {
			return !instance.boolForKey(filter);
		}
		return instance.stringForKey(pair[0]) != pair[1];
	}

	/// <summary>
	/// The platform as a key suffix, e.g. "android" or "iphoneplayer".
	/// </summary>
	public static string platformConfigKey()
	{
		return Application.platform.ToString().ToLower();
	}

	/// <summary>
	/// Writes every key asked for so far, with its value, as JSON to usedConfigs.txt in the
	/// documents directory.
	/// </summary>
	public void writeUsedConfigsToDisk()
	{
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(usedConfigs), BBSystemHelper.documentsDirectory() + "usedConfigs.txt");
	}

	public string externalFileCode
	{
		get { return stringForKey("externalFileCode"); }
	}

	public Vector2 inlineImageNativeSize
	{
		get { return vector2FromString(stringForKey("inlineImageNativeSize")); }
	}

	public bool canUseBackButton
	{
		get { return boolForKey("canUseBackButton"); }
	}

	public bool cheatsOn
	{
		get { return boolForKey("cheatsOn"); }
	}
}
