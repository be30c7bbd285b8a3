using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// File access in the documents directory, number reading from decoded JSON and a table dump.
/// </summary>
public static class BBSystemHelper {

	/// <summary>
	/// Ends with a separator, so file names can be appended directly.
	/// </summary>
	public static string documentsDirectory()
	{
		return Application.persistentDataPath + Path.DirectorySeparatorChar;
	}

	public static void saveStringToFile(string content, string path)
	{
		File.WriteAllText(path, content);
	}

	/// <summary>
	/// Null when the file does not exist.
	/// </summary>
	public static string stringWithContentsOfFile(string path)
	{
		if (!File.Exists(path)) {
			return null;
		}
		return File.ReadAllText(path);
	}

	/// <summary>
	/// A decoded JSON value as an int: doubles are truncated, strings parsed, null and unreadable
	/// strings give 0.
	/// </summary>
	public static int intFromHashObject(object value)
	{
		if (value is string) {
			double number;
			double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			return (int)number;
		}
		return value == null ? 0 : (int)Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	public static void debugHashtable(Hashtable table)
	{
		foreach (DictionaryEntry entry in table) {
			Debug.Log(entry.Key + " : " + entry.Value);
		}
	}
}
