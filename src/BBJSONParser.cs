/*
 * Turns JSON text into nested values and back. JsonDecode runs a recursive descent in which
 * parseValue branches on the first character, recursing for object members and array items. One
 * index, passed by ref, is shared across the helpers, and each leaves it just past what it read.
 * JsonEncode walks a value tree the same way, appending into a single StringBuilder.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads and writes JSON: objects become Hashtable, arrays ArrayList, numbers double, plus string,
/// bool and null. Malformed input decodes to null.
/// </summary>
public static class BBJSONParser {

	public static object JsonDecode(string json)
	{
		int index = 0;
		// Any exception, such as reading past the end of the text, decodes to null. Text after the
		// first complete value is ignored.
		try {
			return parseValue(json, ref index);
		} catch (Exception) {
			return null;
		}
	}

	public static string JsonEncode(object value)
	{
		StringBuilder builder = new StringBuilder();
		encodeValue(value, builder);
		return builder.ToString();
	}

	static void skipSpace(string json, ref int index)
	{
		// There is no end check here: whitespace running to the end throws, and JsonDecode catches
		// that.
		while (char.IsWhiteSpace(json[index])) {
			index++;
		}
	}

	static object parseValue(string json, ref int index)
	{
		skipSpace(json, ref index);
		char c = json[index];
		if (c == '{') {
			Hashtable table = new Hashtable();
			index++;
			skipSpace(json, ref index);
			while (json[index] != '}') {
				skipSpace(json, ref index);
				string key = parseString(json, ref index);
				skipSpace(json, ref index);
				index++; // ':'
				table[key] = parseValue(json, ref index);
				skipSpace(json, ref index);
				if (json[index] == ',') {
					index++;
				}
			}
			index++;
			return table;
		}
		if (c == '[') {
			ArrayList list = new ArrayList();
			index++;
			skipSpace(json, ref index);
			while (json[index] != ']') {
				list.Add(parseValue(json, ref index));
				skipSpace(json, ref index);
				if (json[index] == ',') {
					index++;
				}
			}
			index++;
			return list;
		}
		if (c == '"') {
			return parseString(json, ref index);
		}
		foreach (string word in new string[] {"true", "false", "null"}) {
			if (string.CompareOrdinal(json, index, word, 0, word.Length) == 0) {
				index += word.Length;
				return word == "null" ? null : (object)(word == "true");
			}
		}
		int start = index;
		// Number characters are gathered and parsed in the invariant culture, so "-1.5e3" becomes
		// the double -1500.
		while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0) {
			index++;
		}
		return double.Parse(json.Substring(start, index - start), CultureInfo.InvariantCulture);
	}

	static string parseString(string json, ref int index)
	{
		StringBuilder builder = new StringBuilder();
		index++; // opening quote
		while (json[index] != '"') {
			char c = json[index++];
			if (c == '\\') {
				c = json[index++];
				if (c == 'u') {
					c = (char)Convert.ToInt32(json.Substring(index, 4), 16);
					index += 4;
				} else {
					int escape = "bfnrt".IndexOf(c);
					if (escape >= 0) {
						c = "\b\f\n\r\t"[escape];
					}
				}
			}
			builder.Append(c);
		}
		index++;
		return builder.ToString();
	}

	static void encodeValue(object value, StringBuilder builder)
	{
		if (value == null) {
			builder.Append("null");
		} else if (value is string) {
			encodeString((string)value, builder);
		} else if (value is bool) {
			builder.Append((bool)value ? "true" : "false");
		} else if (value is IDictionary) {
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value) {
				if (!first) {
					builder.Append(',');
				}
				first = false;
				// Keys are written with ToString, so a non-string key comes back as a string.
				encodeString(entry.Key.ToString(), builder);
				builder.Append(':');
				encodeValue(entry.Value, builder);
			}
			builder.Append('}');
		} else if (value is IList) {
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value) {
				if (!first) {
					builder.Append(',');
				}
				first = false;
				encodeValue(item, builder);
			}
			builder.Append(']');
		} else {
			// Numbers and other values are written in the invariant culture, so 2.5 is written
			// "2.5" and reads back the same.
			builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}

	static void encodeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text) {
			int escape = "\"\\\b\f\n\r\t".IndexOf(c);
			if (escape >= 0) {
				builder.Append('\\').Append("\"\\bfnrt"[escape]);
			} else if (c < ' ') {
				builder.Append("\\u").Append(((int)c).ToString("x4"));
			} else {
				builder.Append(c);
			}
		}
		builder.Append('"');
	}
}
