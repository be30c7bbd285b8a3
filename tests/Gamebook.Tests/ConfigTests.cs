/*
 * Checks the configuration layers, the notification server, the language switch, popups, main-menu
 * notices and other helpers on the host's scenes. Each test reaches a scene through Game or
 * toMainMenu, changes config, preferences or the platform, then reads back the printed screen, the
 * captured engine log or the config getters. Recorder is a component with private handlers that
 * records what the notification server delivers, so tests can check both the calls and their
 * order.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Configuration, notifications, languages and the helpers: their jobs on the host's scenes and their rules.</summary>
public class ConfigTests
{
	/// <summary>
	/// The handlers are private and only Carry takes an argument, so delivery has to reach them by
	/// name; Carry records the value it receives.
	/// </summary>
	public class Recorder : MonoBehaviour
	{
		public ArrayList heard = new ArrayList();
		void lateLoad() { heard.Add("lateLoad"); }
		void BBLateLoadHasCompleted() { heard.Add("BBLateLoadHasCompleted"); }
		void Ping() { heard.Add("Ping"); }
		void Carry(object value) { heard.Add(value); }
	}

	static BBConfigManager config { get { return BBConfigManager.instance; } }

	/// <summary>
	/// Sets the launch counter after start but before Skip loads the main menu, so the menu's
	/// notices see that count.
	/// </summary>
	static string toMainMenu(int launchCount)
	{
		Game.start();
		PlayerPrefs.SetInt("BBLaunchCounter", launchCount);
		return Game.run("click Skip");
	}

	static string reload(string scene)
	{
		// Loads the scene by name and settles for a second, so late loads and popups finish before
		// the screen is read.
		Application.LoadLevel(scene);
		Program.settle(1f);
		return HostScreen.show();
	}

	static StringWriter log()
	{
		// Redirects the engine log, where opening a URL or quitting is written as an [OpenURL] or
		// [Quit] line.
		StringWriter writer = new StringWriter();
		Engine.Log = writer;
		return writer;
	}

	static Hashtable table(params object[] pairs)
	{
		Hashtable t = new Hashtable();
		// Arguments are read as key, value pairs; an odd count throws at the last key.
		for (int i = 0; i < pairs.Length; i += 2) t[pairs[i]] = pairs[i + 1];
		return t;
	}

	[Fact]
	public void LabelsColoursAndTextMeshesFollowConfigUpdates()
	{
		string screen = toMainMenu(0);
		Assert.Contains("The Sample Adventure", screen);
		Assert.Contains("[Play] Play", screen);
		Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1f), GameObject.Find("Version").GetComponent<UILabel>().color);

		// After the config update notice, labels reread their keys. A key with no text prints
		// "cant find" plus the key, and the colour text "1,0,0" becomes red.
		config.addTempConfigEntries(table("main menu title", "Retitled", "main menu play", "Begin", "text color", "1,0,0"));
		GameObject.Find("Extras").GetComponentInChildren<BBUILabelContent>().stringKey = "no such text";
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		screen = Game.run("show");
		Assert.Contains("Retitled", screen);
		Assert.Contains("[Play] Begin", screen);
		Assert.Contains("[Extras] cant find no such text", screen);
		Assert.Equal(Color.red, GameObject.Find("Version").GetComponent<UILabel>().color);
		Game.noExceptions();
	}

	[Fact]
	public void LanguageFromSettingsReloadsConfigBookAchievementsAndMenu()
	{
		Game.toFirstSection();
		// Choosing French reloads the main menu, stores "fr" under the language preference and
		// reloads the achievements and the book in French.
		string screen = Game.run("click SettingsButton", "click Francais");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.Contains("L'Aventure exemple", screen);
		Assert.Contains("[Play] Jouer", screen);
		Assert.Equal("fr", PlayerPrefs.GetString("au.com.privivel.language"));
		Assert.Contains(BBAchievementController.instance.itemAchievementList(), a => a.description == "Armé : Vous avez trouvé une épée.");
		Assert.Contains("Vous vous réveillez", Game.run("click Play"));
		Game.noExceptions();
	}

	[Fact]
	public void PopupShowsItsButtonsAndInputSizesToFitAndRunsTheChosenAction()
	{
		toMainMenu(0);
		BBUIPopupPanel popup = BBUIPopupPanel.sharedPopupPanel;
		Transform background = popup.widgetsToSize[0].transform;
		bool pressed = false;
		// Builds a popup by hand with one button and an input field; the button's action reads the
		// typed text when pressed.
		popup.setPopupContents("Your name?");
		popup.buttonCount = 1;
		popup.setButtonLabel(0, "OK");
		popup.setButtonAction(0, () => { pressed = popup.inputString() == "Alice"; });
		popup.setInputLabel("type here");
		popup.showPopup();
		string screen = Game.run("type Alice");
		Assert.Contains("popup: Your name?", screen);
		Assert.Contains("[0] OK", screen);
		Assert.DoesNotContain("[1]", screen);
		Assert.Equal(Vector3.one, popup.panelToPop.transform.localScale);
		float withInput = background.localScale.y;

		// Pressing the button closes the popup by scaling it down to almost nothing.
		screen = Game.run("click 0");
		Assert.True(pressed);
		Assert.DoesNotContain("popup:", screen);
		Assert.True(popup.panelToPop.transform.localScale.y < 0.01f);

		screen = Game.run("click Extras");
		Assert.Contains("popup: Extras", screen);
		Assert.Contains("[0] Rules", screen);
		Assert.Contains("[3] Lore", screen);
		Assert.DoesNotContain("input:", screen);
		// The Extras popup has three more buttons and no input, and its background is 3 × (40 +
		// 10) − (65 + 15) = 70 units taller than the first popup's.
		Assert.Equal(3 * (40 + 10) - (65 + 15), background.localScale.y - withInput, 3);
		Game.noExceptions();
	}

	[Fact]
	public void BackButtonClosesPopupAsksToQuitOnMenuAndJumpsToBackSection()
	{
		toMainMenu(0);
		// On the menu the back key asks to quit, a second press closes the popup and a third asks
		// again; choosing to quit logs [Quit].
		Assert.Contains("popup: Quit the game?", Game.run("escape"));
		Assert.DoesNotContain("popup:", Game.run("escape"));
		Assert.Contains("[1] Stay", Game.run("escape"));
		StringWriter writer = log();
		Game.run("click 0");
		Assert.Contains("[Quit]", writer.ToString());

		Game.run("click Play", "click FullScreenImage", "click Autoplay_bookCover");
		Assert.Contains("At the crossroads", Game.run("click Autoplay_activeLink#3", "click Heal", "click 1"));
		// Inside a section the back key returns to section 1's text.
		Assert.Contains("You wake at the edge", Game.run("escape"));
		Game.noExceptions();
	}

	[Fact]
	public void MainMenuNoticesShowOnTheirLaunchCountsWithUrlButtons()
	{
		// At launch count 1 the news notice appears, and its first button opens the configured
		// URL; the next load shows no popup.
		string screen = toMainMenu(1);
		Assert.Contains("popup: A new adventure is on its way", screen);
		Assert.Contains("[1] Not now", screen);
		StringWriter writer = log();
		Game.run("click 0");
		Assert.Contains("[OpenURL] http://example.com/gamebook/news", writer.ToString());
		Assert.DoesNotContain("popup:", reload("mainMenu"));

		// The load after that asks for a rating; choosing Never opens no URL, and the counter
		// reads 4.
		screen = reload("mainMenu");
		Assert.Contains("popup: Enjoying the book?", screen);
		Assert.Contains("[2] Never", screen);
		Game.run("click 2");
		Assert.DoesNotContain("gamebook/rate", writer.ToString());
		Assert.Equal(4, PlayerPrefs.GetInt("BBLaunchCounter"));
		Game.noExceptions();
	}

	[Fact]
	public void UrlButtonsOpenConfiguredAndPlatformKeyedUrls()
	{
		toMainMenu(0);
		StringWriter writer = log();
		// The platform is set to iPhone so the Store button picks its iOS URL, and the finally
		// block restores Android so later tests run as before.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try {
			Game.run("click Website", "click Store");
		} finally {
			Application.platform = RuntimePlatform.Android;
		}
		Assert.Contains("[OpenURL] http://example.com/gamebook\n", writer.ToString().Replace("\r", ""));
		Assert.Contains("[OpenURL] http://example.com/gamebook/ios", writer.ToString());
		Game.noExceptions();
	}

	[Fact]
	public void FreeChoiceExplainsOnceThenSetsItsTempEntry()
	{
		Game.toFirstSection();
		// The first use explains itself in a popup and sets the temp entry only once confirmed.
		Assert.Contains("popup: Free choice mode", Game.run("click SettingsButton", "click FreeChoice"));
		Assert.False(config.boolForKey("freeReadModeActive"));
		Game.run("click 0");
		Assert.True(config.boolForKey("freeReadModeActive"));

		// After the temp entry is cleared, a second click sets it at once with no popup, so the
		// explanation is remembered outside the temp config.
		config.resetTempConfig();
		Assert.DoesNotContain("popup:", Game.run("click FreeChoice"));
		Assert.True(config.boolForKey("freeReadModeActive"));
		Game.noExceptions();
	}

	[Fact]
	public void TesterCheatStaysOnlyWhenCheatsAreOn()
	{
		// The Autoplay button appears on the main menu only once cheatsOn reads true.
		Assert.DoesNotContain("[Autoplay]", toMainMenu(0));
		config.addTempConfigEntries(table("cheatsOn", "YES"));
		Assert.Contains("[Autoplay] Autoplay", reload("mainMenu"));
	}

	[Fact]
	public void ScreenLockCheckboxRestoresAndStoresTheLock()
	{
		Game.start();
		// A stored lock of 1 shows as checked; clicking clears the box and writes 0.
		PlayerPrefs.SetInt("BBScreenOrientationIsLocked", 1);
		Game.run("click Skip", "click Play", "click FullScreenImage", "click Autoplay_bookCover");
		Assert.Contains("[x] Lock orientation", Game.run("click SettingsButton"));
		Assert.Contains("[ ] Lock orientation", Game.run("click ScreenLock"));
		Assert.Equal(0, PlayerPrefs.GetInt("BBScreenOrientationIsLocked"));
		Game.noExceptions();
	}

	[Fact]
	public void LaterConfigLayersWinAndResetsUncoverEarlierOnes()
	{
		Game.start();
		// Layers rank temp over book over game: 7 wins, clearing temp uncovers the book's 6 (given
		// as text but read as an int), and clearing book leaves 4 with the game-only key gone, so
		// entries added to the game layer here do not outlast that reset.
		config.addGameConfigEntries(table("heal amount", 5.0, "only game", "g"));
		Assert.Equal(5, config.intForKey("heal amount"));
		config.addBookConfigEntries(table("heal amount", "6"));
		config.addTempConfigEntries(table("heal amount", 7.0, "only temp", "t"));
		Assert.Equal(7, config.intForKey("heal amount"));
		Assert.True(config.containsKey("only temp"));
		config.resetTempConfig();
		Assert.Equal(6, config.intForKey("heal amount"));
		Assert.False(config.containsKey("only temp"));
		config.resetBookConfig();
		Assert.Equal(4, config.intForKey("heal amount"));
		Assert.Null(config.stringForKey("only game"));
	}

	[Fact]
	public void MissingKeysDefaultAndBoolsReadYesTrueAndOne()
	{
		Game.start();
		Assert.False(config.containsKey("no such key"));
		Assert.Null(config.stringForKey("no such key"));
		Assert.Equal(0, config.intForKey("no such key"));
		Assert.Equal(0f, config.floatForKey("no such key"));
		Assert.False(config.boolForKey("no such key"));
		Assert.Null(config.stringArrayForKey("no such key"));
		Assert.Null(config.arrayListForKey("no such key"));
		// Only YES, true, 1, the bool true and the number 1 read as true; "yes please" does not.
		config.addTempConfigEntries(table("a", "YES", "b", "true", "c", "1", "d", true, "e", 1.0, "f", "NO", "g", "0", "h", "yes please"));
		foreach (string key in new string[] { "a", "b", "c", "d", "e" }) Assert.True(config.boolForKey(key), key);
		foreach (string key in new string[] { "f", "g", "h" }) Assert.False(config.boolForKey(key), key);
		config.resetTempConfig();
	}

	[Fact]
	public void StringArraysComeFromListsOrCommaTextAndFiltersHideWhatFails()
	{
		Game.start();
		// List items are trimmed one by one and numbers become text, comma text is split and
		// trimmed the same way, and a single word gives a one-item array.
		ArrayList list = new ArrayList { "one", " two", 3.0 };
		config.addTempConfigEntries(table("listed", list, "comma", "one, two ,3", "single", "one", "flag", "YES", "mode", "hard"));
		Assert.Equal(new string[] { "one", "two", "3" }, config.stringArrayForKey("listed"));
		Assert.Equal(new string[] { "one", "two", "3" }, config.stringArrayForKey("comma"));
		Assert.Equal(new string[] { "one" }, config.stringArrayForKey("single"));

		// checkFilter returns false when the named key reads true, when a key=value pair matches,
		// and for an empty value; a missing key, cheatsOn here, and a differing value give true.
		Assert.False(BBConfigManager.checkFilter(table("value", "flag")));
		Assert.True(BBConfigManager.checkFilter(table("value", "cheatsOn")));
		Assert.True(BBConfigManager.checkFilter(table("value", "no such key")));
		Assert.False(BBConfigManager.checkFilter(table("value", "mode=hard")));
		Assert.True(BBConfigManager.checkFilter(table("value", "mode=easy")));
		Assert.False(BBConfigManager.checkFilter(table("value", "")));
		config.resetTempConfig();
	}

	[Fact]
	public void JsonRoundTripKeepsNestedListsAndReadsNumbersAsDouble()
	{
		// Every number decodes as a double, including the int 3 after a round trip; escapes are
		// decoded, and JSON that is cut short decodes to null.
		string json = "{\"list\":[1,[2.5,\"two\"],{\"deep\":[true,null]}],\"n\":-3e2,\"s\":\"a\\\"b\\n\\u00e9\"}";
		Hashtable decoded = (Hashtable)BBJSONParser.JsonDecode(json);
		foreach (Hashtable t in new Hashtable[] { decoded, (Hashtable)BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(decoded)) }) {
			ArrayList list = (ArrayList)t["list"];
			Assert.Equal(1.0, list[0]);
			Assert.Equal(new ArrayList { 2.5, "two" }, (ArrayList)list[1]);
			Assert.Equal(new ArrayList { true, null }, (ArrayList)((Hashtable)list[2])["deep"]);
			Assert.Equal(-300.0, t["n"]);
			Assert.Equal("a\"b\né", t["s"]);
		}
		Assert.Equal(3.0, ((Hashtable)BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(table("i", 3))))["i"]);
		Assert.Null(BBJSONParser.JsonDecode("{\"open\":[1,"));
	}

	[Fact]
	public void NotificationsReachPrivateHandlersOnceWithOrWithoutArgument()
	{
		Game.start();
		Recorder recorder = new GameObject("Recorder").AddComponent<Recorder>();
		BBNotificationServer server = BBNotificationServer.instance;
		// Adding the same observer twice still delivers once. Carry gets the 2.5 argument, a Ping
		// sent with an argument still reaches the handler without one, an unheard name reaches
		// nothing, and nothing arrives after removal.
		server.addObserver(recorder.gameObject, "Ping");
		server.addObserver(recorder.gameObject, "Ping");
		server.addObserver(recorder.gameObject, "Carry");
		server.postNotification("Ping");
		server.postNotification("Carry", 2.5);
		server.postNotification("Ping", "ignored");
		server.postNotification("Unheard");
		server.removeObserver(recorder.gameObject, "Ping");
		server.postNotification("Ping");
		Assert.Equal(new ArrayList { "Ping", 2.5, "Ping" }, recorder.heard);
		Game.noExceptions();
	}

	[Fact]
	public void LateLoadComesOnceBeforeItsCompletionNotice()
	{
		Game.start();
		Recorder recorder = null;
		// The scene builder runs on LoadLevel and registers the recorder both for the late load
		// and for its completion notice.
		Engine.RegisterScene(90, "configTestScene", () => {
			new GameObject("BBNotificationServer").AddComponent<BBNotificationServer>();
			recorder = new GameObject("Recorder").AddComponent<Recorder>();
			BBNotificationServer.instance.registerForLateLoad(recorder.gameObject);
			BBNotificationServer.instance.addObserver(recorder.gameObject, "BBLateLoadHasCompleted");
		});
		Application.LoadLevel("configTestScene");
		// Nothing has arrived right after loading; after three frames the late load has come once,
		// followed by the completion notice.
		Assert.Empty(recorder.heard);
		Engine.RunFrames(3);
		Assert.Equal(new ArrayList { "lateLoad", "BBLateLoadHasCompleted" }, recorder.heard);
		Game.noExceptions();
	}

	[Fact]
	public void ObserverKeptAcrossSceneLoadStillHears()
	{
		toMainMenu(0);
		// An observer on an object kept across loads still hears after the scene changes, and the
		// observer whose object the load destroyed causes no exception.
		GameObject kept = new GameObject("Kept");
		Object.DontDestroyOnLoad(kept);
		Recorder recorder = kept.AddComponent<Recorder>();
		BBNotificationServer.instance.addObserver(kept, "Ping");
		BBNotificationServer.instance.addObserver(new GameObject("Gone"), "Ping");
		reload("achievements");
		BBNotificationServer.instance.postNotification("Ping");
		Assert.Equal(new ArrayList { "Ping" }, recorder.heard);
		Game.noExceptions();
	}
}
