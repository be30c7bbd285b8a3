// Stand-in for the Flurry Analytics Android plug-in: it prints each call to Engine.Log and keeps the events it is given. Plain working replacement, not Flurry's code.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	/// <summary>Every event sent, as "NAME" or "NAME {k=v,...}".</summary>
	public static List<string> events = new List<string>();

	public static void onStartSession(string apiKey, bool option1, bool option2, bool option3)
	{
		Engine.Log.WriteLine("[Flurry] session " + apiKey);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		record(eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters) pairs.Add(pair.Key + "=" + pair.Value);
		record(eventName + " {" + string.Join(",", pairs) + "}");
	}

	static void record(string entry)
	{
		events.Add(entry);
		Engine.Log.WriteLine("[Flurry] event " + entry);
	}
}
