using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The console start, playing the part of Unity's player: it builds the scenes (HostScenes), runs the
/// frame loop, prints what the screen shows (HostScreen) and reads typed commands from stdin, one per
/// line. Debug.Log lines are hidden unless env GAMEBOOK_LOG is set.
/// </summary>
public static class Program
{
	const string help = "commands: show | click NAME[#k] | drag NAME DX DY | type TEXT | escape | wait SECONDS | quit";

	public static int Main(string[] args)
	{
		if (Environment.GetEnvironmentVariable("GAMEBOOK_LOG") == null) Engine.Log = TextWriter.Null;
		start(null);
		Console.Write(HostScreen.show());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if (!command(line)) return 0;
			Console.Write(HostScreen.show());
		}
		quit();
		return 0;
	}

	/// <summary>Resets the engine (data folder: dataPath, or env GAMEBOOK_DATA, or the working directory), registers the scenes, loads scene 0 and runs until the screen settles.</summary>
	public static void start(string dataPath)
	{
		Engine.Reset(dataPath);
		HostScenes.registerAll();
		Application.LoadLevel(0);
		settle(1f);
	}

	/// <summary>Runs at least minSeconds, then until the screen has not changed for a second (at most 10 s).</summary>
	public static void settle(float minSeconds)
	{
		Engine.RunSeconds(minSeconds);
		string last = content();
		for (float t = 0, still = 0; t < 10f && still < 1f; t += 0.25f)
		{
			Engine.RunSeconds(0.25f);
			string now = content();
			still = now == last ? still + 0.25f : 0;
			last = now;
		}
	}

	/// <summary>The screen without its header line (which shows the time).</summary>
	static string content()
	{
		string s = HostScreen.show();
		return Application.loadedLevelName + s.Substring(s.IndexOf('\n'));
	}

	/// <summary>Runs one typed command, then the frame loop; false after quit.</summary>
	public static bool command(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string verb = words[0].ToLowerInvariant();
		string rest = words.Length > 1 ? words[1].Trim() : "";
		if (verb == "quit")
		{
			quit();
			return false;
		}
		if (verb == "show") return true;
		if (verb == "wait")
		{
			Engine.RunSeconds(number(rest, 1f));
			return true;
		}
		if (verb == "escape") Engine.PressKey(KeyCode.Escape);
		else if (verb == "type") type(rest);
		else if (verb == "click" || verb == "drag")
		{
			string[] args = rest.Split(' ');
			GameObject target = HostScreen.find(args[0]);
			if (target == null)
			{
				Console.WriteLine("no active object named " + args[0]);
				return true;
			}
			if (verb == "click") click(target);
			else drag(target, number(args.Length > 1 ? args[1] : "", 0), number(args.Length > 2 ? args[2] : "", 0));
		}
		else
		{
			Console.WriteLine(help);
			return true;
		}
		settle(1f);
		return true;
	}

	static float number(string s, float fallback)
	{
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : fallback;
	}

	/// <summary>A touch on the object's screen position: OnPress as NGUI sends it, a touch that begins and ends there (a frame each) through the engine's input, then NGUI's OnClick. A disabled collider takes no touch.</summary>
	public static void click(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return;
		Vector3 p = HostScreen.screenPosition(target);
		UICamera.lastTouchPosition = new Vector2(p.x, p.y);
		Engine.SetMouse(p, false);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
		Engine.Step();
		Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Ended });
		Engine.Step();
		if (target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Press, one drag of (dx, dy) screen pixels, release where the finger ended.</summary>
	public static void drag(GameObject target, float dx, float dy)
	{
		Vector3 p = HostScreen.screenPosition(target);
		UICamera.lastTouchPosition = new Vector2(p.x, p.y);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
		UICamera.lastTouchPosition = new Vector2(p.x + dx, p.y + dy);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Writes into the shown input field: the active UIInput's child label.</summary>
	public static void type(string text)
	{
		foreach (GameObject go in HostScreen.activeObjects())
		{
			UIInput input = go.GetComponent<UIInput>();
			if (input == null) continue;
			input.text = text;
			return;
		}
		Console.WriteLine("no input field shown");
	}

	/// <summary>OnApplicationQuit to every active object, as the player sends it before exiting.</summary>
	public static void quit()
	{
		Engine.SendToAll("OnApplicationQuit");
	}
}
