using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, in a fresh data folder, and plays it by the host's typed commands.
/// </summary>
public static class Game
{
	public static string dataPath;

	/// <summary>A new data folder, English configuration, then scene 0 as the host starts it.</summary>
	public static string start()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "gamebook-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dataPath);
		Engine.Reset(dataPath);
		Engine.Log = TextWriter.Null;
		BBConfigManager.instance.changeLanguage("en");
		BBConfigManager.instance.resetBookConfig();
		BBConfigManager.instance.resetTempConfig();
		Program.start(dataPath);
		return HostScreen.show();
	}

	/// <summary>Runs the typed commands in order and returns the screen after the last.</summary>
	public static string run(params string[] commands)
	{
		foreach (string c in commands) {
			Assert.True(Program.command(c));
		}
		return HostScreen.show();
	}

	/// <summary>From scene 0 to the page of section 1 with a new player.</summary>
	public static string toFirstSection()
	{
		start();
		return run("click Skip", "click Play", "click FullScreenImage", "click Autoplay_bookCover");
	}

	public static BBCharacter character { get { return BBGameController.instance.character; } }

	public static void noExceptions()
	{
		Assert.Empty(Engine.Exceptions);
	}
}
