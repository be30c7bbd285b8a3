/*
 * Steps the intro scene frame by frame with Engine.Step and checks positions, rotations, alphas
 * and audio against the timeline time. That time is read from the PlayHead's x position. The class
 * then covers the sound settings, effect playback, settings toggles, mouse and touch input and
 * assorted UI helper components. Audio is observed through a StringWriter installed as Engine.Log,
 * in which played counts "play clip" lines, so the helpers that start a scenario swap in a fresh
 * log first. The intro and page helpers reset the game and land on the intro or section one, while
 * at and jump move the timeline. xUnit disposes each test's instance afterwards, so Dispose runs
 * Game.noExceptions after every test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The intro timeline, sound and its settings, touch and mouse input, and the UI helpers.</summary>
public class TimelineTests : System.IDisposable
{
	/// <summary>
	/// One static log shared by all helpers. It is replaced by intro, by page and by one test, and
	/// played reads whatever log is current.
	/// </summary>
	static StringWriter log;
	/// <summary>
	/// Prefix for clicking an active link by number, as in L + 3.
	/// </summary>
	const string L = "click Autoplay_activeLink#";

	public void Dispose() => Game.noExceptions();

	/// <summary>
	/// Resets the game, sets music on or off and effects on, swaps in a fresh log and loads the
	/// intro. It then runs one frame so the PlayHead exists, and returns it.
	/// </summary>
	static Transform intro(int music)
	{
		Game.start();
		PlayerPrefs.SetInt("BBMusicOn", music);
		PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
		Engine.Log = log = new StringWriter();
		// The prefs are written before the load, so components reading them when the scene starts
		// see this test's values.
		Application.LoadLevel("introScene");
		Engine.Step();
		return find("PlayHead");
	}

	static float at(float t)
	{
		// Steps until the PlayHead x reaches t, less a 0.001 tolerance, giving up after 600
		// frames. It returns the time actually reached, which can overshoot t by up to a frame, so
		// tests build expected values from the returned t.
		for (int i = 0; i < 600 && find("PlayHead").localPosition.x < t - 0.001f; i++) Engine.Step();
		return find("PlayHead").localPosition.x;
	}

	static void jump(float t)
	{
		// Moves the timeline straight to t, then runs one frame so the clips react to the new
		// time.
		Object.FindObjectOfType<BBTimelineController>().jumpToTime(t);
		Engine.Step();
	}

	/// <summary>
	/// Splitting on the line gives one more piece than there are matches. Two plays of modRoll give
	/// three pieces, so the result is 2.
	/// </summary>
	static int played(string clip) => log.ToString().Split("play " + clip + "\n").Length - 1;

	static Transform find(string name) => GameObject.Find(name).transform;
	static AudioSource audio(string name) => GameObject.Find(name).GetComponent<AudioSource>();
	static float alpha(string name) => find(name).GetComponent<UIWidget>().color.a;
	/// <summary>
	/// Allows 2 either side, for values sampled at frame boundaries.
	/// </summary>
	static void near(float expected, float actual) => Assert.InRange(actual, expected - 2, expected + 2);

	/// <summary>
	/// Reaches section one with a fresh log. With no toggles it returns the current screen;
	/// otherwise it opens settings, clicks each named toggle and returns the screen after closing.
	/// </summary>
	static string page(params string[] toggles)
	{
		Game.toFirstSection();
		Engine.Log = log = new StringWriter();
		if (toggles.Length == 0) return HostScreen.show();
		Game.run("click SettingsButton");
		foreach (string t in toggles) Game.run("click " + t);
		return Game.run("click CloseSettings");
	}

	[Fact]
	public void IntroShowsMovesTurnsAndFadesSoundByTimeAfterThePreRoll()
	{
		// The PlayHead starts at the -0.5 pre-roll and has already advanced one frame from the
		// step in intro.
		Assert.Equal(-0.5f + Engine.frameTime, intro(0).localPosition.x, 3);
		// The title appears between 0.45 and 0.55.
		at(0.45f);
		Assert.DoesNotContain("The Sample Adventure", HostScreen.show());
		at(0.55f);
		Assert.Contains("The Sample Adventure", HostScreen.show());
		at(1.5f);
		// The wheel reads 22.5 degrees at 1.5, 67.5 at 2.5 and 90 at 3.5, which fits 45 degrees a
		// second from time 1 until it holds at 90.
		near(22.5f, find("Wheel").localEulerAngles.z);
		Assert.False(audio("Wind").isPlaying);
		float t = at(2.5f);
		near(67.5f, find("Wheel").localEulerAngles.z);
		near(140, find("Title").localPosition.y);
		Assert.True(audio("Wind").isPlaying);
		// Wind fades in from time 2 with volume t-2, about 0.5 at 2.5. It is full at 3.5, then
		// fades out toward 5 with volume 5-t.
		Assert.Equal(t - 2, audio("Wind").volume, 1);
		at(3.5f);
		near(90, find("Wheel").localEulerAngles.z);
		Assert.Equal(1, audio("Wind").volume);
		t = at(4.5f);
		near(200, find("Title").localPosition.y);
		Assert.Equal(5 - t, audio("Wind").volume, 1);
		at(5.6f);
		// By 5.6 the title is gone and the wind has stopped.
		Assert.DoesNotContain("The Sample Adventure", HostScreen.show());
		Assert.False(audio("Wind").isPlaying);
	}

	[Fact]
	public void EaseClipFadesInHoldsAndFadesOut()
	{
		intro(0);
		// Presents does not exist before its clip starts at 1. It fades in over 0.5 s, with alpha
		// (t-1)/0.5, so 0.5 at 1.25. It holds at 1, fades out ending at 4, and is destroyed after
		// that.
		at(0.9f);
		Assert.Null(GameObject.Find("Presents"));
		float t = at(1.25f);
		Assert.Equal((t - 1) / 0.5f, alpha("Presents"), 3);
		at(2.5f);
		Assert.Equal(1, alpha("Presents"));
		t = at(3.75f);
		Assert.Equal((4 - t) / 0.5f, alpha("Presents"), 3);
		at(4.1f);
		Assert.Null(GameObject.Find("Presents"));
	}

	[Fact]
	public void TriggerFiresClipEventsAndDestroyerRemovesTheKnife()
	{
		intro(0);
		// The trigger fires between 1.9 and 2.6. It shows the placeholder image and plays thud and
		// buttonClick once each.
		at(1.9f);
		Assert.DoesNotContain("images:", HostScreen.show());
		at(2.6f);
		Assert.Contains("images: placeholder", HostScreen.show());
		Assert.Equal(1, played("thud"));
		Assert.Equal(1, played("buttonClick"));
		near(200 + 5, find("Knife").localPosition.y);
		at(3.5f);
		Assert.Equal(new Vector3(0, -60, 0), find("Banner").localPosition);
		float t = at(5.9f);
		// Backdrop and moon move linearly from time 2. At t the backdrop x is -8(t-2) and the moon
		// x is 400-25(t-2), so at 5.9 they are about -31 and 302.5.
		near(-8 * (t - 2), find("Backdrop").localPosition.x);
		near(400 - 25 * (t - 2), find("Moon").localPosition.x);
		Assert.Equal(180, find("Star").localEulerAngles.z, 1);
		Assert.NotNull(GameObject.Find("Knife"));
		// Between 5.9 and 6.1 the destroyer removes both the knife and its own RemoveKnife object.
		at(6.1f);
		Assert.Null(GameObject.Find("Knife"));
		Assert.Null(GameObject.Find("RemoveKnife"));
	}

	[Fact]
	public void TriggerFiresOnceAndNotWhenReachedOverASecondLate()
	{
		intro(0);
		// A jump to 3.1 is more than a second past the trigger, so thud never plays and the knife
		// stays at 600. A jump to 2.9 is within a second, so thud plays once and the later clips
		// still run.
		jump(3.1f);
		at(4);
		Assert.Equal(0, played("thud"));
		Assert.Equal(600, find("Knife").localPosition.y);
		intro(0);
		jump(2.9f);
		at(6.5f);
		Assert.Equal(1, played("thud"));
		Assert.Equal(180, find("Star").localEulerAngles.z, 1);
	}

	[Fact]
	public void IntroMusicPlaysInSyncOnlyWithMusicOn()
	{
		// With music off no Music object exists and introMusic never plays. With music on, the
		// audio time tracks the timeline time.
		intro(0);
		at(1);
		Assert.Null(GameObject.Find("Music"));
		Assert.Equal(0, played("introMusic"));
		intro(1);
		float t = at(1);
		Assert.True(audio("Music").isPlaying);
		Assert.Equal(t, audio("Music").time, 2);
	}

	[Fact]
	public void TimelineSoundStartsAtItsOffsetAfterAJump()
	{
		intro(1);
		// A jump into the music's span starts it at the matching offset, 3 plus the frame just
		// run. A jump to 8.5 starts nothing.
		jump(3);
		Assert.True(audio("Music").isPlaying);
		Assert.Equal(3 + Engine.frameTime, audio("Music").time, 2);
		intro(1);
		jump(8.5f);
		Assert.False(audio("Music").isPlaying);
		Assert.Equal(0, played("introMusic"));
	}

	[Fact]
	public void SkipJumpsPastTheIntroToTheMainMenu()
	{
		intro(0);
		// Skip moves the timeline to 7, and a second later the main menu shows.
		Program.click(GameObject.Find("Skip"));
		Engine.Step();
		Assert.Equal(7 + Engine.frameTime, find("PlayHead").localPosition.x, 3);
		Assert.Contains("[Play] Play", Game.run("wait 1"));
	}

	[Fact]
	public void MusicFollowsTheSettingsToggle()
	{
		// With music turned on in settings, the background source plays at 0.65 volume. Toggling
		// it again stops it.
		page("Music");
		AudioSource music = audio("MusicBackground");
		Assert.True(music.isPlaying);
		Assert.Equal(0.65f, music.volume, 2);
		Game.run("click SettingsButton", "click Music");
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void EffectsPlayByNotificationNameAndKeyOnlyWhenOn()
	{
		page("SoundEffects");
		GameObject fx = GameObject.Find("SoundFX");
		// Runs twice, first with effects on and then after the toggle turns them off. Both the
		// name modRoll.caf and the key "mod roll sound" play modRoll. The counts stay at 1 and 2
		// in the second pass, so nothing plays while effects are off.
		for (int i = 0; i < 2; i++) {
			BBNotificationServer.instance.postNotification("BBPlayPageFlip");
			fx.SendMessage("playSoundWithName", "modRoll.caf");
			fx.SendMessage("playSoundWithKey", "mod roll sound");
			Assert.Equal(1, played("pageFlip"));
			Assert.Equal(2, played("modRoll"));
			Game.run("click SettingsButton", "click SoundEffects", "click CloseSettings");
		}
	}

	[Fact]
	public void EffectIsDroppedWhileEverySourceIsBusy()
	{
		page("SoundEffects");
		BBSoundFX fx = Object.FindObjectOfType<BBSoundFX>();
		// With every source busy playing theEnd, a further clip is dropped rather than queued.
		// After 2.1 s a source is free again and the click plays.
		for (int i = 0; i < fx.sources.Length; i++) fx.SendMessage("playClip", fx.theEnd);
		fx.SendMessage("playClip", fx.buttonClick);
		Assert.Equal(0, played("buttonClick"));
		Engine.RunSeconds(2.1f);
		fx.SendMessage("playClip", fx.buttonClick);
		Assert.Equal(1, played("buttonClick"));
	}

	[Fact]
	public void ButtonClickAndAmbienceFollowTheEffectsSetting()
	{
		page();
		Game.run("click SettingsButton");
		AudioSource click = audio("CloseSettings"), ambience = audio("Ambience");
		// Each pass toggles effects. Pass 0 shows them off, with click volume 0 and the ambience
		// silent, pass 1 on, and pass 2 off again, so page leaves them off.
		for (int on = 0; on < 3; on++) {
			Assert.Equal(on % 2, click.volume);
			Assert.Equal(on % 2 == 1, ambience.isPlaying);
			Game.run("click SoundEffects");
		}
	}

	[Fact]
	public void ButtonsAndLinksPlayTheirClick()
	{
		page("SoundEffects");
		Game.run("click PrevPage");
		Assert.Equal(1, played("buttonClick"));
		// This link path plays rollClick once and skillClick once.
		Game.run(L + 3, L + 2, L + 2, "click 0", L + 4);
		Assert.Equal(1, played("rollClick"));
		Assert.Equal(1, played("skillClick"));
	}

	[Fact]
	public void PauseFadesTheMusicOutAndResumeBringsItBack()
	{
		page("Music");
		// Pausing fades the music to 0 within half a second, and resuming restores 0.65 within a
		// second.
		Engine.SendToAll("OnApplicationPause", true);
		Engine.RunSeconds(0.5f);
		Assert.Equal(0, audio("MusicBackground").volume);
		Engine.SendToAll("OnApplicationPause", false);
		Engine.RunSeconds(1);
		Assert.Equal(0.65f, audio("MusicBackground").volume, 2);
	}

	[Fact]
	public void ToggleStoresItsKeyAndPostsItsNotification()
	{
		page();
		// Back buttons show as on while BBShowBackButtons is absent, so the missing key counts as
		// on.
		Assert.Contains("[x] Back buttons", Game.run("click SettingsButton"));
		Assert.False(PlayerPrefs.HasKey("BBShowBackButtons"));
		// RetroSkin writes BBSkinMode 1 and shows the retro paper, a second click writes 0, and
		// QuickDice writes BBQuickdiceOn 1.
		Game.run("click RetroSkin");
		Assert.Equal(1, PlayerPrefs.GetInt("BBSkinMode"));
		Assert.NotNull(GameObject.Find("PaperRetro"));
		Game.run("click RetroSkin", "click QuickDice");
		Assert.Equal(0, PlayerPrefs.GetInt("BBSkinMode"));
		Assert.Null(GameObject.Find("PaperRetro"));
		Assert.Equal(1, PlayerPrefs.GetInt("BBQuickdiceOn"));
	}

	[Fact]
	public void BackButtonsOffLeavesOutTheBackToLink()
	{
		page();
		// With back buttons on, the page after link 4 from the crossroads shows a back link to
		// section 2. Turning them off drops it.
		Assert.Contains("<--- Back To 2", Game.run(L + 3, L + 4));
		page("BackButtons");
		Assert.DoesNotContain("Back To", Game.run(L + 3, L + 4));
	}

	/// <summary>
	/// Records in order the messages it receives. These reach it by method name, so the names must
	/// match the messages sent.
	/// </summary>
	class Heard : MonoBehaviour
	{
		public List<string> names = new List<string>();
		void doMouseEnter() { names.Add("enter"); }
		void doMouseStay() { names.Add("stay"); }
		void doMouseExit() { names.Add("exit"); }
		void BBCloseSettingsNotification() { names.Add("close"); }
	}

	[Fact]
	public void CloseButtonClosesTheSettings()
	{
		page();
		Heard heard = new GameObject("Heard").AddComponent<Heard>();
		// The observer is told "close" exactly once, from CloseSettings.
		BBNotificationServer.instance.addObserver(heard.gameObject, "BBCloseSettingsNotification");
		Assert.Contains("Sound effects", Game.run("click SettingsButton"));
		Assert.DoesNotContain("Sound effects", Game.run("click CloseSettings"));
		Assert.Equal(new[] { "close" }, heard.names);
	}

	[Fact]
	public void HidePageButtonsSlidesTheTweetButtonAway()
	{
		// Runs under the iPhone platform and restores Android in finally, so later tests see the
		// same platform as before.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try {
			page();
			Assert.Contains("[Tweet] Tweet", Game.run(L + 3, L + 6));
			Assert.DoesNotContain("[Tweet] Tweet", Game.run("click SettingsButton", "click HideButtons", "click CloseSettings"));
		} finally {
			Application.platform = RuntimePlatform.Android;
		}
	}

	[Fact]
	public void PreferenceSetterStoresItsValueOnWaking()
	{
		Game.start();
		// Merely starting the game stores "none" for BBCloudDownloadVersion.
		Assert.Equal("none", PlayerPrefs.GetString("BBCloudDownloadVersion"));
	}

	[Fact]
	public void StandaloneButtonTakesReleasesOnItsOwnCollider()
	{
		page();
		Game.run("click SettingsButton");
		// A mouse press over FontBigger raises the size to 11, and a touch release over
		// FontSmaller lowers it to 10. When a touch release and a mouse press land on FontSmaller
		// in the same frame, it drops by only one, to 9.
		Engine.SetMouse(HostScreen.screenPosition(GameObject.Find("FontBigger")), true);
		Engine.Step();
		Assert.Contains("11 [FontSmaller]", HostScreen.show());
		Vector3 smaller = HostScreen.screenPosition(GameObject.Find("FontSmaller"));
		Engine.SetTouches(new Touch { phase = TouchPhase.Ended, position = smaller });
		Engine.Step();
		Assert.Contains("10 [FontSmaller]", HostScreen.show());
		Engine.SetTouches(new Touch { phase = TouchPhase.Ended, position = smaller });
		Engine.SetMouse(smaller, true);
		Engine.Step();
		Assert.Contains("9 [FontSmaller]", HostScreen.show());
	}

	[Fact]
	public void MoveOnPressMovesWhilePressedAndBackOnRelease()
	{
		page();
		Transform heal = find("Heal");
		Vector3 rest = heal.localPosition;
		// While held, Heal rises by 5 within 0.4 s, and a full click puts it back at rest.
		heal.SendMessage("doTouchDown");
		Engine.RunSeconds(0.4f);
		Assert.Equal(rest.y + 5, heal.localPosition.y, 2);
		Game.run("click Heal");
		Assert.Equal(rest, heal.localPosition);
	}

	[Fact]
	public void DelegateActionForwardsTheTouchToTheMenuButton()
	{
		page();
		// A touch-up on Menu is forwarded, and the main menu shows a second later.
		GameObject.Find("Menu").SendMessage("doTouchUp");
		Assert.Contains("[Play] Play", Game.run("wait 1"));
	}

	[Fact]
	public void NotificationActionPostsAfterItsDelayOrOnPress()
	{
		page();
		// The inventory clone is absent on the first frame and present by 0.1 s. Status acts on
		// press and moves the widget below 680.
		Program.click(GameObject.Find("Inventory"));
		Engine.Step();
		Assert.Null(GameObject.Find("Inventory(Clone)"));
		Engine.RunSeconds(0.1f);
		Assert.NotNull(GameObject.Find("Inventory(Clone)"));
		GameObject.Find("Status").SendMessage("OnPress", true);
		Engine.Step();
		Assert.True(find("StatusWidget").position.y < 680);
	}

	/// <summary>
	/// Goes to the main menu and attaches a Heard to Play to record its mouse messages.
	/// </summary>
	static Heard hover()
	{
		Game.start();
		Game.run("click Skip");
		return GameObject.Find("Play").AddComponent<Heard>();
	}

	[Fact]
	public void MouseOverSendsEnterOnceStayAfterItsDelayAndExitOnce()
	{
		Heard heard = hover();
		Vector3 over = HostScreen.screenPosition(GameObject.Find("Play"));
		// No messages arrive before the mouse comes over Play. One second over, then away, gives
		// enter and exit with no stay, and 9 s over still gives no stay. After 10.1 s over, stay
		// arrives once and exit follows, so the stay delay lies between 9 and 10.1 s.
		Engine.RunSeconds(1);
		Assert.Empty(heard.names);
		Engine.SetMouse(over, false);
		Engine.RunSeconds(1);
		Engine.SetMouse(Vector3.zero, false);
		Engine.RunSeconds(11);
		Assert.Equal(new[] { "enter", "exit" }, heard.names);
		Engine.SetMouse(over, false);
		Engine.RunSeconds(9);
		Assert.Equal(new[] { "enter", "exit", "enter" }, heard.names);
		Engine.RunSeconds(1.1f);
		Engine.SetMouse(Vector3.zero, false);
		Engine.Step();
		Assert.Equal(new[] { "enter", "exit", "enter", "stay", "exit" }, heard.names);
	}

	[Fact]
	public void TouchEventKeepsItsLastPositionAndDelta()
	{
		Game.start();
		// The delta is the latest position minus the previous one: (130,90)-(100,100) = (30,-10).
		// Camera.main gives the same numbers as a world delta, with z 0.
		BBTouchEvent touch = new BBTouchEvent(1, new Vector2(100, 100), null, TouchPhase.Began, 0);
		touch.updateWithTouch(new Touch { position = new Vector2(130, 90), phase = TouchPhase.Moved });
		Assert.Equal(new Vector2(30, -10), touch.screenPositionDelta);
		Assert.Equal(new Vector3(30, -10, 0), touch.worldPositionDeltaInCamera(Camera.main));
	}

	[Fact]
	public void StartAndIntroHelpersRunTheirEffects()
	{
		Game.start();
		Engine.Log = log = new StringWriter();
		// Program.start logs its tick of 0.0333, and the level loads 0.1 s plus one frame after
		// time 0.
		Program.start(Game.dataPath);
		Assert.Contains("tick tock 0.0333", log.ToString());
		Assert.Equal(Engine.frameTime + 0.1f, Time.time - Time.timeSinceLevelLoad, 3);
		intro(0);
		Transform sparkle = find("Sparkle");
		ImageEffectBase flash = Object.FindObjectOfType<BBLightningEffect>().effect;
		float grown = 0;
		int flashes = 0;
		// Over the first five seconds the lightning effect is on for 3 frames and thunder plays
		// once. The sparkle grows to scale 1 and then shrinks below 0.01.
		while (find("PlayHead").localPosition.x < 5) {
			Engine.Step();
			if (flash.enabled) flashes++;
			grown = Mathf.Max(grown, sparkle.localScale.x);
		}
		Assert.Equal(3, flashes);
		Assert.Equal(1, played("thunder"));
		Assert.Equal(1, grown);
		Assert.True(sparkle.localScale.x < 0.01f);
		near(-400 + 5.5f, find("Cloud").localPosition.x);
		near(80, find("Wheel").localEulerAngles.z);
	}

	[Fact]
	public void MainMenuHelpersAnimateFadeAndPlace()
	{
		Game.start();
		Application.LoadLevel("mainMenu");
		Engine.Step();
		UISprite logo = find("Logo").GetComponent<UISprite>();
		UILabel play = find("Play").GetComponentInChildren<UILabel>();
		// The logo starts on logo2 with Play transparent, and after a second shows logo0 with Play
		// opaque. Clicking Play reverses this, caught partway at 0.3 s.
		Assert.Equal("logo2", logo.spriteName);
		Assert.Equal(0, play.color.a);
		Engine.RunSeconds(1);
		Assert.Equal("logo0", logo.spriteName);
		Assert.Equal(1, play.color.a);
		near(358.4f, find("Version").localPosition.x);
		Assert.Equal(-334, find("Version").localPosition.y);
		Program.click(GameObject.Find("Play"));
		Engine.RunSeconds(0.3f);
		Assert.Equal("logo2", logo.spriteName);
		Assert.InRange(play.color.a, 0.1f, 0.9f);
	}

	[Fact]
	public void GamePageHelpersCrushSlidePlaceAndViewport()
	{
		page();
		// The settings panel starts crushed to 0.001 in x, the status widget sits at y 680, and
		// NextPage's collider centre is (40,-20,1). Opening Status and its map slides the widget
		// to 280. The map camera then gets an 800x600 viewport inset 112 by 84 on a 1024x768
		// screen, with orthographic size 300, half of 600.
		Assert.Equal(0.001f, find("SettingsPanel").localScale.x);
		Assert.Equal(680, find("StatusWidget").position.y);
		Assert.Equal(new Vector3(40, -20, 1), GameObject.Find("NextPage").GetComponent<BoxCollider>().center);
		Game.run("click Status", "click MapButton");
		Assert.Equal(280, find("StatusWidget").position.y, 1);
		Camera map = GameObject.Find("MapCamera").GetComponent<Camera>();
		Assert.Equal(new Rect(112 / 1024f, 84 / 768f, 800 / 1024f, 600 / 768f), map.rect);
		Assert.Equal(300, map.orthographicSize);
	}

	[Fact]
	public void EditorToolsApplyOncePerTickAndTablesCentre()
	{
		Game.start();
		Game.run("click Skip");
		GameObject store = GameObject.Find("Store"), logo = GameObject.Find("Logo");
		// Each tool's flag is set, then one gizmo pass applies them all. Store's label gets the
		// yellow tint and StoreFont, and the logo gets the logoSmall sprite at size 32.
		store.GetComponent<BBUIMassColorTinter>().tintNow = true;
		store.GetComponent<BBUIMassFontSetter>().setNow = true;
		logo.GetComponent<BBUIMassResizer>().makePixelPerfectNow = true;
		logo.GetComponent<BBUIMassSpriteSetter>().setNow = true;
		Engine.DrawGizmos();
		UILabel label = store.GetComponentInChildren<UILabel>();
		Assert.Equal(Color.yellow, label.color);
		Assert.Equal(GameObject.Find("StoreFont").GetComponent<UIFont>(), label.font);
		Assert.Equal("logoSmall", logo.GetComponent<UISprite>().spriteName);
		Assert.Equal(32, logo.transform.localScale.x);
		Game.run("click Extras", "click 2");
		// The achievements are centred, so the first and last sit at mirrored x.
		Assert.Equal(-find("Achievement3").position.x, find("Achievement0").position.x, 1);
		Game.run("click Back", "click Extras", "click 1");
		Transform art = find("Art0");
		float x = art.localPosition.x;
		// After two gizmo passes the gallery button has moved 2 in x.
		art.GetComponent<BBBotZArtGalleryButton>().shiftNow = true;
		Engine.DrawGizmos();
		Engine.DrawGizmos();
		Assert.Equal(x + 2, art.localPosition.x);
	}
}
