/*
 * Builds each of the seven scenes in code. registerAll pairs each scene number and name with a
 * builder, and a builder, when run, creates named GameObjects, adds the project's components and
 * fills their fields. Every builder first calls common, which makes the scene's notification
 * server, cameras, font and "UI" root. common stores the font, UI camera and root in static fields
 * that the helpers read, so it must run before any label, standalone button or UI child is made.
 * Scene 0 alone is built without loader and fader and also calls kept for the objects that last
 * across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built from code as the Unity scenes would be laid out: each builder makes the
/// GameObjects, named and tagged as the code looks them up, and sets the components' inspector fields.
/// No game logic here: what happens is the project's code. The screen is 1024x768 (Screen), one world
/// unit a pixel, (0,0) its centre; labels are 20 units high.
/// </summary>
public static class HostScenes
{
	/// <summary>
	/// Position in this array is the scene number registerAll gives each name, so "start" is 0 and
	/// "mainMenu" 1; the builders array in registerAll must keep the same order.
	/// </summary>
	public static readonly string[] sceneNames = { "start", "mainMenu", "introScene", "GamePage", "achievements", "artGallery", "bookCover" };

	/// <summary>
	/// Set by common in each scene and read by label, so every label made in a scene shares that
	/// scene's "Font" object.
	/// </summary>
	static UIFont font;
	/// <summary>
	/// Replaced by common on each build with the new scene's "UICamera"; standalone, the raycast
	/// fields and the map viewport read it.
	/// </summary>
	static Camera uiCamera;
	/// <summary>
	/// The "UI" root of the current scene; every screen element below that is not a root object is
	/// parented here.
	/// </summary>
	static GameObject ui;

	/// <summary>Registers every scene the code loads, by number and name.</summary>
	public static void registerAll()
	{
		// Seven builders, one per entry of sceneNames; both arrays must stay the same length, or
		// the loop reads past the end of sceneNames.
		System.Action[] builders = { buildStart, buildMainMenu, buildIntro, buildGamePage, buildAchievements, buildArtGallery, buildBookCover };
		// The loop index becomes the scene number, so the builder at index i is registered under
		// sceneNames[i], e.g. 3 with "GamePage" and buildGamePage.
		for (int i = 0; i < builders.Length; i++) Engine.RegisterScene(i, sceneNames[i], builders[i]);
	}

	// ---- helpers ----

	public static GameObject obj(string name, GameObject parent)
	{
		// Local position (0,0), the parent's origin.
		return obj(name, parent, 0, 0);
	}

	/// <summary>
	/// The root of every object in this class: x and y are local to the parent, with z left at 0
	/// for callers to change.
	/// </summary>
	public static GameObject obj(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root, which is how cameras, controllers and
		// "UI" itself are made.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		// Scale is reset to one so the sizes set later, such as a label's 20 or a collider's
		// 180x40, count as pixels.
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>Built inactive, so that fields read in Awake or OnEnable are set before SetActive(true).</summary>
	public static GameObject asleep(string name, GameObject parent)
	{
		GameObject go = obj(name, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>A prefab: kept out of the scene, cloned by Instantiate / NGUITools.AddChild.</summary>
	public static GameObject prefab(string name)
	{
		// A fresh, unparented object handed to Engine.MakePrefab; what that call returns is what
		// callers fill in and clone.
		return Engine.MakePrefab(new GameObject(name));
	}

	public static UILabel label(string name, GameObject parent, string text, float x, float y)
	{
		UILabel l = obj(name, parent, x, y).AddComponent<UILabel>();
		// The scale is the label's size in units; callers that want other sizes re-scale
		// afterwards, like the intro title's 40 or the achievement labels' 14.
		l.transform.localScale = new Vector3(20, 20, 1);
		// Reads the static font, so common must already have run in this scene.
		l.font = font;
		l.text = text;
		return l;
	}

	/// <summary>A label filled from the configuration (BBUILabelContent), refreshed when the language changes.</summary>
	public static UILabel keyLabel(string name, GameObject parent, string key, float x, float y)
	{
		// Starts with empty text; the key component added next supplies the text.
		UILabel l = label(name, parent, "", x, y);
		l.gameObject.AddComponent<BBUILabelContent>().stringKey = key;
		return l;
	}

	/// <summary>
	/// w and h go into the scale, so a 64x64 thumb is 64 pixels square; spriteName may be empty for
	/// thumbs filled in later.
	/// </summary>
	public static UISprite sprite(string name, GameObject parent, string spriteName, float x, float y, float w, float h)
	{
		UISprite s = obj(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = spriteName;
		s.transform.localScale = new Vector3(w, h, 1);
		return s;
	}

	/// <summary>A quad showing a texture (a Renderer), w x h.</summary>
	public static GameObject quad(string name, GameObject parent, float x, float y, float w, float h)
	{
		// The Renderer carries the texture; w and h scale it, so a 1x1 quad is meant to be sized
		// by its parent, as in the inline image.
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<Renderer>();
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	/// <summary>A button: a 180x40 collider and a child "Label" with its text.</summary>
	public static GameObject button(string name, GameObject parent, string text, float x, float y)
	{
		// The collider is put on the button object itself, whose scale obj leaves at one, so the
		// 180x40 size is in pixels.
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<BoxCollider>().size = new Vector3(180, 40, 1);
		// The label is a child named "Label" at the button's centre; keyButton and the menu code
		// find it with GetComponentInChildren.
		label("Label", go, text, 0, 0);
		return go;
	}

	/// <summary>A button whose text is the configuration's value for key.</summary>
	public static GameObject keyButton(string name, GameObject parent, string key, float x, float y)
	{
		// Built with empty text, which the key component then fills.
		GameObject go = button(name, parent, "", x, y);
		// The button object has no UILabel of its own, so GetComponentInChildren reaches the child
		// "Label" that button made.
		go.GetComponentInChildren<UILabel>().gameObject.AddComponent<BBUILabelContent>().stringKey = key;
		return go;
	}

	/// <summary>UIButtonMessage: a click sends fn to target.</summary>
	public static GameObject message(GameObject button, GameObject target, string fn)
	{
		// A new component on each call, so one button can send several messages; the settings
		// button gets two, to the panel and to the bookmark list.
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = fn;
		return button;
	}

	/// <summary>The raycast button: a touch ending on it sends it doTouchUp.</summary>
	public static GameObject standalone(GameObject button)
	{
		BBStandaloneButton b = button.AddComponent<BBStandaloneButton>();
		// Rays are cast through the scene's UI camera, so this needs common to have run first.
		b.raycastCamera = uiCamera;
		// -1 sets every bit of the mask, so no layer is left out of the raycast.
		b.cullingMask = -1;
		return button;
	}

	/// <summary>A button posting notification when clicked (BBNotificationAction).</summary>
	public static GameObject notifier(string name, GameObject parent, string text, float x, float y, string notification)
	{
		GameObject go = button(name, parent, text, x, y);
		go.AddComponent<BBNotificationAction>().notification = notification;
		return go;
	}

	/// <summary>A button loading sceneName through the scene's loader (BBSimpleSceneLoadAction).</summary>
	public static GameObject sceneButton(string name, GameObject parent, string text, float x, float y, string sceneName)
	{
		GameObject go = button(name, parent, text, x, y);
		go.AddComponent<BBSimpleSceneLoadAction>().sceneName = sceneName;
		return go;
	}

	/// <summary>The sound file from Resources/Media/soundFX, or a silent clip of that length.</summary>
	public static AudioClip clip(string name, float seconds)
	{
		// A missing file, or one that is not an audio clip, leaves c null.
		AudioClip c = Resources.Load("Media/soundFX/" + name) as AudioClip;
		return c != null ? c : AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static AudioSource audio(GameObject go, AudioClip c, bool loop)
	{
		// Callers may pass a null clip, as the effect sources and music faders do, leaving the
		// clip to be set later.
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = c;
		a.loop = loop;
		return a;
	}

	static Camera camera(string name, string tag)
	{
		// Cameras are root objects, not under "UI".
		GameObject go = obj(name, null);
		// z = -100 puts each camera behind every other object built here: the fader at -90, the
		// popup at -50 and the paper at 20 all have larger z, and smaller z is nearer the cameras.
		go.transform.localPosition = new Vector3(0, 0, -100);
		go.tag = tag;
		Camera c = go.AddComponent<Camera>();
		// Half the screen height, 384 for a 768-high screen, so an orthographic view spans the
		// whole screen with one world unit to a pixel.
		c.orthographicSize = Screen.height / 2f;
		return c;
	}

	// ---- what every scene has ----

	/// <summary>The scene's notification server, cameras, font, UI root, scene loader and fader.</summary>
	static void common(bool withLoader)
	{
		// Made first in each scene, before anything that may post or listen for notifications.
		obj("BBNotificationServer", null).AddComponent<BBNotificationServer>();
		// Tagged "MainCamera", the tag Camera.main looks up; the game page's next-page parasite
		// reads it that way.
		camera("Main Camera", "MainCamera");
		// The UI camera also carries the touch dispatcher; its rays use this camera and all
		// layers.
		uiCamera = camera("UICamera", "UICamera");
		uiCamera.gameObject.AddComponent<UICamera>();
		BBTouchDispatcher touches = uiCamera.gameObject.AddComponent<BBTouchDispatcher>();
		touches.raycastCamera = uiCamera;
		touches.cullingMask = -1;
		// A new UIFont object per scene, stored for label to read.
		font = obj("Font", null).AddComponent<UIFont>();
		obj("BBScreenShotController", null).AddComponent<BBScreenShotController>();
		ui = obj("UI", null);
		// Scene 0 passes false and so has no scene loader or fader.
		if (!withLoader) return;
		GameObject loader = obj("BBSceneLoader", null);
		loader.AddComponent<BBSceneLoader>();
		loader.AddComponent<BBSceneLoadController>();
		// A full-screen quad, 1024x768; its z of -90 sets it nearer the cameras than every other
		// object in the scene.
		GameObject fader = quad("SimpleFader", null, 0, 0, Screen.width, Screen.height);
		fader.transform.localPosition = new Vector3(0, 0, -90);
		BBSimpleFader simpleFader = fader.AddComponent<BBSimpleFader>();
		// The fade camera is a child of the fader and starts disabled.
		simpleFader.fadeCamera = obj("FadeCamera", fader).AddComponent<Camera>();
		simpleFader.fadeCamera.enabled = false;
	}

	/// <summary>The one dialog (BBUIPopupPanel): text, an input field and four buttons, collapsed until popped.</summary>
	static BBUIPopupPanel popupPanel()
	{
		GameObject root = obj("PopupPanel", ui);
		// z = -50 keeps the dialog nearer the cameras than the big image (-40), the settings panel
		// (-30) and the page.
		root.transform.localPosition = new Vector3(0, 0, -50);
		BBUIPopupPanel p = root.AddComponent<BBUIPopupPanel>();
		GameObject panel = obj("Panel", root);
		p.panelToPop = panel.AddComponent<UIPanel>();
		// The one widget to size is the 350x200 "popupFrame" background.
		p.widgetsToSize = new GameObject[] { sprite("Background", panel, "popupFrame", 0, 0, 350, 200).gameObject };
		p.contentsLabel = label("Contents", panel, "", 0, 0);
		GameObject input = obj("Input", panel);
		p.inputField = input.AddComponent<UIInput>();
		// The input field's text label is its child, as with the buttons.
		label("Label", input, "", 0, 0);
		// Four buttons, all placed at the panel's centre; each gets a UIImageButton whose target
		// is its own "button" background, and a UIButtonMessage with no target or function set
		// here.
		p.buttons = new UIImageButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = button("Button" + i, panel, "", 0, 0);
			p.buttons[i] = b.AddComponent<UIImageButton>();
			p.buttons[i].target = sprite("Background", b, "button", 0, 0, 180, 40);
			b.AddComponent<UIButtonMessage>();
		}
		return p;
	}

	/// <summary>The back key's handler (BBNookEscapeInGame); on the game page it sits on the menu button.</summary>
	static BBNookEscapeInGame escape(GameObject go, bool isMainMenu)
	{
		BBNookEscapeInGame e = go.AddComponent<BBNookEscapeInGame>();
		// true for the main menu's "BackKey" object, false on the game page's menu button.
		e.isMainMenu = isMainMenu;
		return e;
	}

	/// <summary>
	/// The objects kept across scenes, made once in scene 0: BBGameController (with the achievement,
	/// font and metrics controllers, and the achievement popup), "SoundFX" and the autoplayer.
	/// </summary>
	public static void kept()
	{
		// A root object, so nothing under "UI" owns it.
		GameObject gc = obj("BBGameController", null);
		gc.AddComponent<BBGameController>();
		gc.AddComponent<BBAchievementController>();
		BBFontController fonts = gc.AddComponent<BBFontController>();
		// Three sets keyed "serif", "sans" and "typewriter"; the LOW array holds separate sets
		// with the same keys and names.
		fonts.fontSets = new BBFontSet[] { fontSet("serif"), fontSet("sans"), fontSet("typewriter") };
		fonts.fontSetsLOW = new BBFontSet[] { fontSet("serif"), fontSet("sans"), fontSet("typewriter") };
		// Two further standalone fonts, named "label" and "handwritten".
		fonts.labelFont = new Font();
		fonts.labelFont.name = "label";
		fonts.handwrittenFont = new Font();
		fonts.handwrittenFont.name = "handwritten";
		gc.AddComponent<BBMetricsController>();

		// obj places it at (0,300); the next line adds z = -60 so it shows nearer the cameras than
		// dialogs at -50.
		GameObject pop = obj("AchievementPopup", gc, 0, 300);
		pop.transform.localPosition = new Vector3(0, 300, -60);
		BBAchievementPopup achievementPopup = pop.AddComponent<BBAchievementPopup>();
		achievementPopup.achievementLabel = label("Label", pop, "", 0, 0);
		// One clip object serves both the popup and the sound controller's achievementGained
		// below.
		achievementPopup.achieveFX = clip("achievementGained", 1);
		// Scale float.Epsilon on every axis keeps the popup active but collapsed to almost nothing
		// until its scale is changed.
		pop.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);

		GameObject fx = obj("SoundFX", null);
		BBSoundFX sound = fx.AddComponent<BBSoundFX>();
		sound.buttonClick = clip("buttonClick", 0.2f);
		sound.pageFlip = clip("pageFlip", 0.4f);
		sound.theEnd = clip("theEnd", 2);
		sound.trade = clip("trade", 0.8f);
		sound.fight = clip("fight", 1);
		sound.roll = clip("roll", 1);
		sound.combatHit = clip("combatHit", 0.3f);
		sound.achievementGained = achievementPopup.achieveFX;
		sound.achievementButton = clip("achievementButton", 0.3f);
		// Both music clips fall back to 120 s of silence when their files are missing.
		sound.backgroundMusic = clip("backgroundMusic", 120);
		sound.battleMusic = clip("battleMusic", 120);
		// Three more clips, kept in an array rather than separate fields.
		sound.namedClips = new AudioClip[] { clip("modRoll", 1), clip("rollPass", 1), clip("rollFail", 1) };
		// Each music source sits on its own child of "SoundFX", a looping AudioSource with a
		// BBSoundFader beside it.
		sound.musicSourceBackground = musicFader("MusicBackground", fx);
		sound.musicSourceCombat = musicFader("MusicCombat", fx);
		// Four effect sources, "Effect0" to "Effect3", children of "SoundFX", with no clip and no
		// loop.
		sound.sources = new AudioSource[4];
		for (int i = 0; i < 4; i++) sound.sources[i] = audio(obj("Effect" + i, fx), null, false);

		// The autoplayer is a root object of its own.
		obj("BBAutoPlayer", null).AddComponent<BBAutoPlayer>();
	}

	static BBFontSet fontSet(string key)
	{
		// A plain class, not a component: each set gets three new fonts named from the key, e.g.
		// "sans", "sans bold" and "sans italic".
		BBFontSet set = new BBFontSet();
		set.fontKey = key;
		set.regular = new Font();
		set.regular.name = key;
		set.bold = new Font();
		set.bold.name = key + " bold";
		set.italic = new Font();
		set.italic.name = key + " italic";
		return set;
	}

	static BBSoundFader musicFader(string name, GameObject parent)
	{
		// The fader returned shares its object with a looping, clipless AudioSource.
		GameObject go = obj(name, parent);
		audio(go, null, true);
		return go.AddComponent<BBSoundFader>();
	}

	// ---- scene 0: opens the game ----

	/// <summary>
	/// A picker for the intro is made 0.1 s in (BBPrefabulator), unless BBSkipIntroDestroyer removed
	/// its maker; then the main menu's picker, made 0.2 s in, loads the main menu. No scene loader here,
	/// so the pickers load at once (BBLoadScenePicker).
	/// </summary>
	static void buildStart()
	{
		// No loader or fader in this scene.
		common(false);
		// After common, because kept makes a label and label needs the scene font.
		kept();
		label("Loading", ui, "...", 0, 0);
		// Only a prefab: nothing in the scene picks a scene until the prefabulator clones it.
		GameObject intro = prefab("IntroPicker");
		// The field takes the scene to load, here "introScene".
		intro.AddComponent<BBLoadScenePicker>().introSceneName = "introScene";
		GameObject introMaker = obj("IntroPrefabulator", null);
		BBPrefabulator p = introMaker.AddComponent<BBPrefabulator>();
		p.prefabToFabulate = intro;
		p.fabulationDelay = 0.1f;
		// The destroyer sits on the intro maker's own object; if it removes that object, the intro
		// picker is never made and only the menu picker at 0.2 s runs.
		introMaker.AddComponent<BBSkipIntroDestroyer>();
		GameObject menu = prefab("MainMenuPicker");
		menu.AddComponent<BBLoadScenePicker>().introSceneName = "mainMenu";
		// p is reused for the second maker; the first is already fully set.
		p = obj("MainMenuPrefabulator", null).AddComponent<BBPrefabulator>();
		p.prefabToFabulate = menu;
		p.fabulationDelay = 0.2f;
		obj("StillAlive", null).AddComponent<BBStillAlive>();
		// Built inactive so the key and value are set before its components wake; it is activated
		// at the end of the builder.
		GameObject version = asleep("BookVersion", null);
		BBPreferenceSetter setter = version.AddComponent<BBPreferenceSetter>();
		setter.preferenceKey = "BBCloudDownloadVersion";
		setter.preferenceValue = "none";
		version.SetActive(true);
	}

	// ---- the intro: a timeline ----

	/// <summary>
	/// Events sit at x = their time in seconds under IntroTimeline. The last clip (7 s) shows the
	/// main menu's picker, which loads it; "Skip" jumps there (BBTimelineJumpToTimeAction).
	/// </summary>
	static void buildIntro()
	{
		// The intro has the loader and fader, unlike scene 0.
		common(true);
		GameObject stage = obj("IntroStage", ui);
		UITexture backdrop = obj("Backdrop", stage).AddComponent<UITexture>();
		// Backdrop fills the 1024x768 screen.
		backdrop.transform.localScale = new Vector3(1024, 768, 1);
		BBClipTextureLoader textureLoader = backdrop.gameObject.AddComponent<BBClipTextureLoader>();
		textureLoader.resourceName = "Media/introBackdrop";
		BBClipKenBurns kenBurns = backdrop.gameObject.AddComponent<BBClipKenBurns>();
		kenBurns.movement = new Vector3(-40, 0, 0);
		// 1100x825 is about 7.4% larger than 1024x768 on both axes, so the image keeps its
		// proportions as it grows.
		kenBurns.endScale = new Vector3(1100, 825, 1);
		kenBurns.rotationTime = 5;
		UILabel title = keyLabel("Title", stage, "main menu title", 0, 120);
		// Twice the 20-unit default height.
		title.transform.localScale = new Vector3(40, 40, 1);
		UILabel presents = label("Presents", stage, "presents", 0, 40);
		BBClipInAndOut banner = label("Banner", stage, "A gamebook", 0, 0).gameObject.AddComponent<BBClipInAndOut>();
		// Parked at x = -900, beyond the left edge at -512, then shown at centre, 60 below it.
		banner.parkPosition = new Vector3(-900, -60, 0);
		banner.showPosition = new Vector3(0, -60, 0);
		banner.linearMove = true;
		banner.waitTime = 2;
		// Starts at y = 600, above the top edge at 384; its movement is 400 down over half a
		// second.
		UISprite knife = sprite("Knife", stage, "knife", 300, 600, 40, 120);
		BBKnifeSproing sproing = knife.gameObject.AddComponent<BBKnifeSproing>();
		sproing.movement = new Vector3(0, -400, 0);
		sproing.moveTime = 0.5f;
		UISprite star = sprite("Star", stage, "star", -300, 200, 32, 32);
		// A half turn about z.
		star.gameObject.AddComponent<BBClipRotation>().endRotation = new Vector3(0, 0, 180);
		sprite("Sparkle", stage, "sparkle", -260, 240, 32, 32).gameObject.AddComponent<BBSparkle>();
		UISprite wheel = sprite("Wheel", stage, "wheel", 380, -300, 48, 48);
		wheel.gameObject.AddComponent<BBSpinner>();
		UISprite cloud = sprite("Cloud", stage, "cloud", -400, 300, 120, 60);
		cloud.gameObject.AddComponent<BBMover>().extent = new Vector3(600, 0, 0);
		// The moon is set to move from (400,320) to (300,280) over 4 s.
		BBClipMoveTowardsPoint drift = sprite("Moon", stage, "moon", 400, 320, 60, 60).gameObject.AddComponent<BBClipMoveTowardsPoint>();
		drift.targetPoint = new Vector3(300, 280, 0);
		drift.moveTime = 4;
		GameObject storm = obj("Storm", stage);
		BBLightningEffect lightning = storm.AddComponent<BBLightningEffect>();
		// The lightning's image effect is put on the UI camera and starts disabled.
		lightning.effect = uiCamera.gameObject.AddComponent<ImageEffectBase>();
		lightning.effect.enabled = false;
		lightning.thunder = audio(storm, clip("thunder", 2), false);
		GameObject thud = obj("Thud", stage);
		// The thud's AudioSource and its clip event share one object.
		audio(thud, clip("thud", 0.5f), false);
		BBClipSoundEffect thudEffect = thud.AddComponent<BBClipSoundEffect>();
		BBClipNotification flash = obj("Flash", stage).AddComponent<BBClipNotification>();
		// Posts "BBPlayActivate" when the clip event fires.
		flash.notification = "BBPlayActivate";

		// Inactive until the timeline's last clip activates it.
		GameObject menuLoader = asleep("MainMenuLoader", null);
		menuLoader.AddComponent<BBLoadScenePicker>().introSceneName = "mainMenu";

		GameObject timelineObject = obj("IntroTimeline", null);
		BBTimelineController timeline = timelineObject.AddComponent<BBTimelineController>();
		timeline.playHead = obj("PlayHead", timelineObject);
		// Events under the timeline sit at x = their time, so the music starts at 0 s.
		GameObject music = obj("Music", timelineObject, 0, 0);
		audio(music, clip("introMusic", 8), false);
		music.AddComponent<BBTimelineSound>();
		// From 0.5 s for 5 s, so the title is activated until about 5.5 s.
		BBTimelineClip showTitle = obj("ShowTitle", timelineObject, 0.5f, 0).AddComponent<BBTimelineClip>();
		showTitle.duration = 5;
		showTitle.objectsToActivate = new GameObject[] { title.gameObject };
		// From 1 s to 4 s with half-second eases.
		BBTimelineFadeClip fade = obj("FadePresents", timelineObject, 1, 0).AddComponent<BBTimelineFadeClip>();
		fade.duration = 3;
		fade.easeIn = fade.easeOut = 0.5f;
		fade.objectsToFade = new UIWidget[] { presents };
		// Over 1 s to 5 s the title is set to go from y 120 to 200, its home at 120 to match where
		// keyLabel placed it.
		BBTimelineTransform move = obj("MoveTitle", timelineObject, 1, 0).AddComponent<BBTimelineTransform>();
		move.duration = 4;
		move.easeIn = move.easeOut = 1;
		move.objectToTransform = title.gameObject;
		// Start and ease-in positions are equal, as are ease-out and end.
		move.startPosition = move.easeInPosition = new Vector3(0, 120, 0);
		move.easeOutPosition = move.endPosition = new Vector3(0, 200, 0);
		// From 1 s to 4 s the wheel is given 45 degrees at the end of the ease-in and 90 at the
		// end.
		BBTimelineRotate turn = obj("TurnWheel", timelineObject, 1, 0).AddComponent<BBTimelineRotate>();
		turn.duration = 3;
		turn.easeIn = turn.easeOut = 1;
		turn.objectToTransform = wheel.gameObject;
		turn.easeInRotation = new Vector3(0, 0, 45);
		turn.easeOutRotation = turn.endRotation = new Vector3(0, 0, 90);
		// Wind from 2 s, a 4 s clip faded over 3 s.
		GameObject wind = obj("Wind", timelineObject, 2, 0);
		audio(wind, clip("wind", 4), false);
		BBTimelineFadeSound windFade = wind.AddComponent<BBTimelineFadeSound>();
		windFade.duration = 3;
		windFade.easeIn = windFade.easeOut = 1;
		// At 2 s one trigger fires eight clip events at once; the sparkle, spinner and cloud mover
		// are not in the list.
		BBTimelineTrigger trigger = obj("Trigger", timelineObject, 2, 0).AddComponent<BBTimelineTrigger>();
		// GetComponent fetches the BBClipRotation added to the star earlier, since that line kept
		// no reference.
		trigger.eventsToTrigger = new BBClipEvent[] { textureLoader, kenBurns, banner, sproing, star.GetComponent<BBClipRotation>(), drift, thudEffect, flash };
		// The knife is removed at 6 s.
		BBTimelineDestroyer destroyer = obj("RemoveKnife", timelineObject, 6, 0).AddComponent<BBTimelineDestroyer>();
		destroyer.objectsToDestroy = new GameObject[] { knife.gameObject };
		// At 7 s the menu loader is activated; skip.time below must equal this x to land on it.
		BBTimelineClip end = obj("ShowMainMenu", timelineObject, 7, 0).AddComponent<BBTimelineClip>();
		end.duration = 2;
		end.objectsToActivate = new GameObject[] { menuLoader };

		// Bottom right: 400 across and 340 down from centre.
		BBTimelineJumpToTimeAction skip = button("Skip", ui, "Skip", 400, -340).AddComponent<BBTimelineJumpToTimeAction>();
		skip.control = timeline;
		skip.time = 7;
	}

	// ---- the main menu (scene 1) ----

	static void buildMainMenu()
	{
		// The main menu has no summary of its own; it builds the dialog, back key, notice handlers
		// and the menu buttons.
		common(true);
		popupPanel();
		// isMainMenu true distinguishes this handler from the game page's.
		escape(obj("BackKey", null), true);
		GameObject notices = obj("Notices", null);
		notices.AddComponent<BBMainMenuPopupNotifier>();
		notices.AddComponent<BBCloudDownloader>();
		obj("MouseOver", null).AddComponent<BBMouseOverController>();

		// The title is a TextMesh at y 250, drawn through the Renderer beside it.
		GameObject title = obj("Title", ui, 0, 250);
		title.AddComponent<Renderer>();
		TextMesh titleText = title.AddComponent<TextMesh>();
		titleText.font = new Font();
		BBConfigTextMesh titleConfig = title.AddComponent<BBConfigTextMesh>();
		titleConfig.configKey = "main menu title";
		// 1000 is just under the 1024 screen width.
		titleConfig.maxWidth = 1000;
		titleConfig.textColor = Color.white;

		// The first frame's sprite, "logo0", is the starting sprite.
		UISprite logo = sprite("Logo", ui, "logo0", 0, 190, 64, 64);
		BBUISpriteAnimation logoAnimation = logo.gameObject.AddComponent<BBUISpriteAnimation>();
		logoAnimation.mySprite = logo;
		logoAnimation.frames = new BBUISpriteFrame[3];
		// Three frames named "logo0" to "logo2", each at scale 1.
		for (int i = 0; i < 3; i++)
		{
			logoAnimation.frames[i] = new BBUISpriteFrame();
			logoAnimation.frames[i].spriteName = "logo" + i;
			logoAnimation.frames[i].spriteScale = 1;
		}
		logo.gameObject.AddComponent<BBUIMassResizer>();
		logo.gameObject.AddComponent<BBUIMassSpriteSetter>().spriteName = "logoSmall";
		BBMenuAnimationControl menuAnimation = obj("MenuAnimation", ui).AddComponent<BBMenuAnimationControl>();
		// The menu animation drives only the logo's frames.
		menuAnimation.animations = new BBUISpriteAnimation[] { logoAnimation };

		GameObject play = keyButton("Play", ui, "main menu play", 0, 110);
		BBCheckPlayerStateAction continuePlay = play.AddComponent<BBCheckPlayerStateAction>();
		// Waits 0.3 s; a new or restarted book goes to "bookCover".
		continuePlay.delay = 0.3f;
		continuePlay.restartLevelName = "bookCover";
		play.AddComponent<BBPlaySoundAction>();
		// The same click also sends doLoadingAnimation to the menu animation object.
		message(play, menuAnimation.gameObject, "doLoadingAnimation");
		// The hover area rays through the UI camera.
		BBMouseOverArea hover = play.AddComponent<BBMouseOverArea>();
		hover.areaCamera = uiCamera;
		GameObject extras = keyButton("Extras", ui, "main menu extras", 0, 50);
		extras.AddComponent<BBExtrasButtonAction>();
		// The extras button sends didPressButton to itself.
		message(extras, extras, "didPressButton");
		// A raycast button; "website url" is the configuration key, not the address itself.
		GameObject website = standalone(button("Website", ui, "Website", 0, -10));
		website.AddComponent<BBLoadExternalURLAction>().urlKey = "website url";
		website.AddComponent<BBLogEventAction>().param = "website";
		// The store also goes by a URL key, with a platform check.
		BBLoadExternalURLAction store = button("Store", ui, "Store", 0, -70).AddComponent<BBLoadExternalURLAction>();
		store.urlKey = "store url";
		store.checkForPlatform = true;
		// A yellow tint and the "StoreFont" font, both applied recursively down the store button.
		BBUIMassColorTinter tinter = store.gameObject.AddComponent<BBUIMassColorTinter>();
		tinter.colorTint = Color.yellow;
		tinter.recurse = true;
		BBUIMassFontSetter fontSetter = store.gameObject.AddComponent<BBUIMassFontSetter>();
		fontSetter.theFont = obj("StoreFont", null).AddComponent<UIFont>();
		fontSetter.recurse = true;
		// The two faded widgets are the play and extras labels, the children button made.
		menuAnimation.widgetsToFade = new UIWidget[] { play.GetComponentInChildren<UILabel>(), extras.GetComponentInChildren<UILabel>() };

		string[] languages = { "English", "Francais", "Espanol" };
		BBLanguage[] codes = { BBLanguage.ENGLISH, BBLanguage.FRENCH, BBLanguage.SPANISH };
		// Three buttons at x = -200, 0 and 200, y -150, each setting one language.
		for (int i = 0; i < 3; i++) button(languages[i], ui, languages[i], -200 + 200 * i, -150).AddComponent<BBChangeLanguageAction>().language = codes[i];

		// Right side of the screen, x 380; its autoplay button ends up at (380,110).
		GameObject tester = obj("Tester", ui, 380, 0);
		tester.AddComponent<BBTesterCheat>();
		button("Autoplay", tester, "Autoplay", 0, 110).AddComponent<BBAutoPlayerAction>();

		GameObject version = label("Version", ui, "sample build", 0, 0).gameObject;
		version.AddComponent<BBUILableBottomEdgeOfScreen>().renderingCamera = uiCamera;
		// 0.85 of the way across from the left.
		version.AddComponent<BBUISpacer>().normalizedXPosition = 0.85f;
		// Coloured from the "text color" configuration key.
		version.AddComponent<BBUIWidgetColor>().colorKey = "text color";
	}

	// ---- the book cover ----

	/// <summary>Where a new or restarted book begins (the main menu's restartLevelName): the cover, full screen (BBFullScreenImage) until touched, over the cover button that opens the game page.</summary>
	static void buildBookCover()
	{
		common(true);
		// The cover button loads "GamePage"; its name is kept as written.
		GameObject cover = sceneButton("Autoplay_bookCover", ui, "Begin", 0, 0, "GamePage");
		// 600x700 covers most of the 1024x768 screen.
		cover.GetComponent<BoxCollider>().size = new Vector3(600, 700, 1);
		// A child of the cover, 200 above its centre.
		keyLabel("Title", cover, "main menu title", 0, 200);

		GameObject full = obj("FullScreenImage", ui);
		// z = -20 puts the full-screen image nearer the cameras than the cover at 0.
		full.transform.localPosition = new Vector3(0, 0, -20);
		// A full-screen collider so a touch anywhere reaches the image.
		full.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		standalone(full);
		BBFullScreenImage fullScreen = full.AddComponent<BBFullScreenImage>();
		fullScreen.imageName = "cover";
		fullScreen.showOnStart = true;
		fullScreen.popupCamera = uiCamera;
		// The black backdrop is a full-screen quad with a BBFader.
		fullScreen.blackBackdrop = quad("Backdrop", full, 0, 0, Screen.width, Screen.height).AddComponent<BBFader>();
		GameObject image = obj("Image", full);
		image.AddComponent<BoxCollider>();
		fullScreen.image = image.AddComponent<BBInlineImage>();
		// The listed size, 600x800, is a portrait image.
		fullScreen.image.listedImageSize = new Vector2(600, 800);
		// A 1x1 quad under the image; its renderer shows the picture and its fader fades it.
		GameObject picture = quad("Picture", image, 0, 0, 1, 1);
		fullScreen.image.imageRenderer = picture.GetComponent<Renderer>();
		fullScreen.imageFader = picture.AddComponent<BBFader>();
	}

	/// <summary>A three-column UITable on view, sized to the screen between two spacers (BBUITableAutoSizer).</summary>
	static void autoSizedTable(GameObject view)
	{
		UITable table = view.AddComponent<UITable>();
		// Three columns per row.
		table.columns = 3;
		BBUITableAutoSizer sizer = view.AddComponent<BBUITableAutoSizer>();
		sizer.table = table;
		// The spacers are under "UI", not the table, at y = 340 and -340: 680 units apart, 44
		// inside each screen edge.
		sizer.topSpacer = obj("TopSpacer", ui, 0, 340);
		sizer.bottomSpacer = obj("BottomSpacer", ui, 0, -340);
	}

	// ---- achievements ----

	/// <summary>One button per achievement of the book (BBAchievementViewController hands them out), the perps with their detail, and the tally marks.</summary>
	static void buildAchievements()
	{
		common(true);
		popupPanel();
		// The table starts at the upper left, (-300,300).
		GameObject view = obj("Achievements", ui, -300, 300);
		view.AddComponent<BBAchievementViewController>();
		autoSizedTable(view);
		// Read when the scene is built; with an empty list the table gets no buttons.
		int count = BBAchievementController.instance.itemAchievementList().Count;
		for (int i = 0; i < count; i++)
		{
			GameObject b = obj("Achievement" + i, view);
			// Each button is 150x60 with a 64x64 thumb above its label.
			b.AddComponent<BoxCollider>().size = new Vector3(150, 60, 1);
			BBAchievementButton ab = b.AddComponent<BBAchievementButton>();
			ab.mySprite = sprite("Thumb", b, "", 0, 10, 64, 64);
			ab.myLabel = label("Label", b, "", 0, -30);
			// Smaller text, 14 units instead of 20.
			ab.myLabel.transform.localScale = new Vector3(14, 14, 1);
		}

		GameObject perps = obj("Perps", ui);
		// The list sits 200 below centre; detail is at the perps' origin.
		GameObject list = obj("PerpList", perps, 0, -200);
		GameObject detail = obj("PerpDetail", perps);
		BBPerpDetail perpDetail = detail.AddComponent<BBPerpDetail>();
		perpDetail.descriptionLabel = label("Description", detail, "", 0, 100);
		perpDetail.pictureTexture = obj("Picture", detail, 0, -100).AddComponent<UITexture>();
		perpDetail.pictureTexture.transform.localScale = new Vector3(200, 200, 1);
		// "Back" posts "BBHidePerpDetail" 300 below the detail's centre.
		notifier("PerpBack", detail, "Back", 0, -300, "BBHidePerpDetail");
		BBPerpSlider slider = perps.AddComponent<BBPerpSlider>();
		slider.perpListObject = list;
		slider.perpDetailObject = detail;
		// May be null; the loop's condition checks that each pass, so null gives no perp buttons.
		ArrayList perpKeys = BBConfigManager.instance.arrayListForKey("perpList");
		for (int i = 0; perpKeys != null && i < perpKeys.Count; i++)
		{
			// Each list entry is a configuration key whose table holds the perp's "gameID".
			Hashtable perp = BBConfigManager.instance.hashtableForKey(perpKeys[i] as string);
			// Laid out in a row 150 apart: -300, -150, 0, 150 and on.
			GameObject b = obj("Perp" + i, list, -300 + 150 * i, 0);
			b.AddComponent<BoxCollider>().size = new Vector3(150, 60, 1);
			BBPerpButton pb = b.AddComponent<BBPerpButton>();
			pb.achievementID = perp["gameID"] as string;
			pb.detail = perpDetail;
			pb.mySprite = sprite("Thumb", b, "", 0, 10, 64, 64);
			pb.myLabel = label("Label", b, "", 0, -30);
		}
		// The tally sits 200 right of the list's origin.
		GameObject tally = obj("Tally", list, 200, 0);
		// Twelve "mark5" marks, all at the tally's origin.
		for (int i = 0; i < 12; i++) sprite("Mark" + i, tally, "mark5", 0, 0, 32, 32).gameObject.AddComponent<BBTallyMark>();
		tally.AddComponent<BBTallyMarkController>();

		// Bottom left, back to "mainMenu".
		sceneButton("Back", ui, "Back", -420, -340, "mainMenu");
	}

	// ---- the art gallery ----

	/// <summary>One button per image achievement of the book, the alternate cover, a gallery item and the big image view.</summary>
	static void buildArtGallery()
	{
		common(true);
		popupPanel();
		// Same upper-left start and three-column table as the achievements.
		GameObject gallery = obj("Gallery", ui, -300, 300);
		gallery.AddComponent<BBArtGalleryViewController>();
		autoSizedTable(gallery);
		List<BBAchievement> art = BBAchievementController.instance.imageAchievementList();
		for (int i = 0; i < art.Count; i++)
		{
			GameObject b = obj("Art" + i, gallery);
			b.AddComponent<BoxCollider>().size = new Vector3(150, 150, 1);
			// Each art button takes the achievement's gameID from the list.
			BBBotZArtGalleryButton ab = b.AddComponent<BBBotZArtGalleryButton>();
			ab.achievementID = art[i].gameID;
			ab.mySprite = sprite("Thumb", b, "", 0, 0, 128, 128);
			// A 140x140 frame around the 128x128 thumb.
			ab.extraSprites = new UISprite[] { sprite("Frame", b, "frame", 0, 0, 140, 140) };
			ab.label = label("Label", b, "", 0, -80);
		}
		GameObject cover = obj("CoverArt", gallery);
		cover.AddComponent<BoxCollider>().size = new Vector3(150, 150, 1);
		BBGalleryCoverButton coverButton = cover.AddComponent<BBGalleryCoverButton>();
		coverButton.mySprite = sprite("Thumb", cover, "", 0, 0, 128, 128);
		// The cover's thumb starts inactive.
		coverButton.mySprite.gameObject.SetActive(false);
		label("Label", cover, "Alternate cover", 0, -80);
		// The cover takes the last image achievement's ID, e.g. art[4] of five; with none, no ID
		// is set.
		if (art.Count > 0) coverButton.achievementID = art[art.Count - 1].gameID;
		// Two 640x960 textures, one named for the French cover.
		coverButton.forceBigTexture = new Texture2D(640, 960);
		coverButton.forceBigTexture.name = "altCover";
		coverButton.forceBigTexture_fr = new Texture2D(640, 960);
		coverButton.forceBigTexture_fr.name = "altCover_fr";

		GameObject item = obj("Frontispiece", ui, 380, 0);
		// "cover" is also the book cover scene's image name.
		item.AddComponent<BBGalleryItem>().imageName = "cover";
		GameObject zoom = button("Zoom", item, "Frontispiece", 0, 0);
		// Zoom enlarges a 100x140 picture quad 80 above the item.
		zoom.AddComponent<BBImageBigifier>().imageToBigify = quad("Picture", item, 0, 80, 100, 140);

		// The returned BBBigImage is not kept here.
		bigImage();
		sceneButton("Back", ui, "Back", -420, -340, "mainMenu");
	}

	/// <summary>"bigImage" (BBBigImage): a backdrop and a canvas; a click on the canvas closes it.</summary>
	static BBBigImage bigImage()
	{
		GameObject go = obj("bigImage", ui);
		// z = -40, nearer the cameras than the settings panel at -30.
		go.transform.localPosition = new Vector3(0, 0, -40);
		BBBigImage big = go.AddComponent<BBBigImage>();
		// A full-screen backdrop behind the canvas.
		big.blackFlag = quad("Backdrop", go, 0, 0, Screen.width, Screen.height);
		// 768x1024, a portrait canvas taller than the 768-high screen.
		big.imageCanvas = quad("BigImageCanvas", go, 0, 0, 768, 1024);
		big.imageCanvas.AddComponent<BoxCollider>();
		// A click on the canvas sends doCloseImage to the "bigImage" object.
		message(big.imageCanvas, go, "doCloseImage");
		return big;
	}

	// ---- the game page ----

	/// <summary>
	/// The page (BBMasterLayout, tagged "masterLayout"), the tap and swipe zones, the page buttons,
	/// the status tab, the settings panel, the inventory, the fight, the dice, the big image and map.
	/// </summary>
	static void buildGamePage()
	{
		common(true);
		popupPanel();
		// One material shared by the normal paper quad and the skin's material set, which swaps
		// its texture.
		Material paper = new Material();
		GameObject skinObjects = obj("Paper", ui);
		// z = 20, the farthest object, behind the tap zones at 10 and the UI at 0.
		skinObjects.transform.localPosition = new Vector3(0, 0, 20);
		GameObject normalPaper = quad("PaperNormal", skinObjects, 0, 0, Screen.width, Screen.height);
		normalPaper.GetComponent<Renderer>().sharedMaterial = paper;
		// The retro frame sprite, same full-screen size, chosen by the skin.
		GameObject retroPaper = sprite("PaperRetro", skinObjects, "retroFrame", 0, 0, Screen.width, Screen.height).gameObject;

		GameObject layoutObject = obj("MasterLayout", ui);
		layoutObject.tag = "masterLayout";
		BBMasterLayout layout = layoutObject.AddComponent<BBMasterLayout>();
		// Three UIFont objects, children of the layout.
		layout.regularFont = obj("RegularFont", layoutObject).AddComponent<UIFont>();
		layout.boldFont = obj("BoldFont", layoutObject).AddComponent<UIFont>();
		layout.italicFont = obj("ItalicFont", layoutObject).AddComponent<UIFont>();
		layout.textPrefab = prefab("Text");
		// The text prefab is a label coloured from "text color".
		layout.textPrefab.AddComponent<UILabel>();
		layout.textPrefab.AddComponent<BBUIWidgetColor>().colorKey = "text color";
		layout.linkPrefab = prefab("Link");
		layout.linkPrefab.AddComponent<UILabel>();
		layout.linkPrefab.AddComponent<BoxCollider>();
		layout.linkPrefab.AddComponent<BBStoryLinkAction>();
		// standalone returns the link prefab, so the sound action goes on the same object; the
		// next line fetches it back.
		standalone(layout.linkPrefab).AddComponent<BBLinkButtonSoundAction>();
		BBLinkButtonSoundAction linkSounds = layout.linkPrefab.GetComponent<BBLinkButtonSoundAction>();
		linkSounds.linkSound = clip("linkClick", 0.3f);
		linkSounds.combatSound = clip("combatClick", 0.3f);
		linkSounds.skillSound = clip("skillClick", 0.3f);
		linkSounds.rollSound = clip("rollClick", 0.3f);
		linkSounds.tradeSound = clip("tradeClick", 0.3f);
		layout.pageFlipper = layoutObject.AddComponent<BBPageFlipper>();
		// The flipper gets a reference back to its layout.
		layout.pageFlipper.masterLayout = layout;
		layout.imageManager = layoutObject.AddComponent<BBImageManager>();
		layout.imageManager.imagePrefab = inlineImagePrefab();
		BBSpacerController spacers = layoutObject.AddComponent<BBSpacerController>();
		spacers.spacerPrefab = prefab("Spacer");
		spacers.spacerPrefab.AddComponent<Renderer>();
		// Two normal and two retro spacer textures, all 400x156.
		spacers.spacerTextures = new Texture2D[] { texture("spacer0", 400, 156), texture("spacer1", 400, 156) };
		spacers.altSpacerTextures = new Texture2D[] { texture("retroSpacer0", 400, 156), texture("retroSpacer1", 400, 156) };

		BBRetroTextureSupport skin = obj("Skin", null).AddComponent<BBRetroTextureSupport>();
		BBRetroMaterialSet paperSet = new BBRetroMaterialSet();
		paperSet.materialToChange = paper;
		paperSet.normalTexture = texture("paper", 1024, 768);
		paperSet.retroTexture = texture("retroPaper", 1024, 768);
		// The skin lists one material set plus the objects shown for each mode.
		skin.materialsToChange = new BBRetroMaterialSet[] { paperSet };
		skin.normalObjects = new GameObject[] { normalPaper };
		skin.retroObjects = new GameObject[] { retroPaper };

		GameObject navigation = obj("SwipeNavigation", null);
		navigation.AddComponent<BBSwipeNavigation>();
		string[] zones = { "TapLeft", "TapCenter", "TapRight" };
		// Three zones, indexed 0 to 2 left to right.
		for (int i = 0; i < 3; i++) tapZone(zones[i], i, navigation);

		// The bar sits at y -360, 24 above the bottom edge at -384.
		GameObject bar = obj("PageButtons", ui, 0, -360);
		notifier("PrevPage", bar, "<", -470, 0, "BBFlipBackward").AddComponent<BBPlaySoundAction>();
		GameObject next = notifier("NextPage", bar, ">", 470, 0, "BBFlipForward");
		// The parasite takes the UI camera and Camera.main, the "Main Camera" tagged in common.
		BBUIRemoteColliderParasite parasite = next.AddComponent<BBUIRemoteColliderParasite>();
		parasite.remoteCamera = uiCamera;
		parasite.renderingCamera = Camera.main;
		button("GoBack", bar, "Back", -380, 0).AddComponent<BBGoBackButton>();
		button("Bookmark", bar, "Bookmark", -290, 0).AddComponent<BBAddBookmarkAction>();
		notifier("Inventory", bar, "Items", -200, 0, "BBShowInventory");
		// "Status" posts on press, not release.
		notifier("Status", bar, "Status", -110, 0, "BBToggleTabButtons").GetComponent<BBNotificationAction>().notifyOnDown = true;
		standalone(button("Heal", bar, "Heal", -20, 0)).AddComponent<BBHealMeButtonAction>();
		// Found by name; "Heal" was made the line before and no other object here has that name.
		GameObject.Find("Heal").AddComponent<BBMoveOnPress>().movementVector = new Vector3(0, 5, 0);
		standalone(button("Save", bar, "Save", 70, 0)).AddComponent<BBSaveGameAction>();
		// Kept until the settings panel and bookmark list exist to send messages to.
		GameObject settingsButton = button("SettingsButton", bar, "Settings", 250, 0);
		// At y -60 in the bar, about -420, below the bottom edge; its movement distance is the
		// same 60.
		GameObject tweet = button("Tweet", bar, "Tweet", 340, -60);
		tweet.AddComponent<BBTweetAction>();
		tweet.AddComponent<BBTwitterButtonToggler>().movementDistance = new Vector3(0, 60, 0);
		// Top right, under "UI" rather than the bar, so the resize below leaves its collider at
		// 180x40.
		GameObject menu = sceneButton("Menu", ui, "Menu", 460, 360, "mainMenu");
		// The autoplayer's modes play on from the page shown.
		GameObject tester = obj("Tester", ui, 380, 250);
		tester.AddComponent<BBTesterCheat>();
		// Each tester button sets one autoplayer mode.
		button("AutoplayOnce", tester, "Autoplay to menu", 0, 50).AddComponent<BBAutoPlayerAction>().stopAtMain = true;
		button("ReadAll", tester, "Read the book", 0, -10).AddComponent<BBAutoPlayerAction>().readLikeBook = true;
		button("AllImages", tester, "All images", 0, -70).AddComponent<BBAutoPlayerAction>().allImages = true;
		// isMainMenu false; the escape handler is on the menu button itself.
		escape(menu, false);
		BBDelegateAction menuKey = menu.AddComponent<BBDelegateAction>();
		menuKey.delegateObject = menu;
		// The delegate calls "OnClick" on the menu button's own object.
		menuKey.delegateAction = "OnClick";

		statusTab();
		GameObject settings = settingsPanel();
		// Both messages go on the settings button: one opens the panel, the other asks the
		// bookmark list to update.
		message(settingsButton, settings, "unsmashPanel");
		// Found by name after settingsPanel made "BookmarkList"; run earlier, the lookup would
		// find nothing.
		message(settingsButton, GameObject.Find("BookmarkList"), "updateDisplay");
		inventoryCreator();
		combat();
		diceThrower();
		bigImage();
		// The map button is made after bigMap so the message has a target; it is made before the
		// resize, so it is resized too.
		message(button("MapButton", bar, "Map", 160, 0), bigMap(), "showMap");
		// The bar's buttons are 90 apart: 80 wide, no two colliders overlap.
		foreach (BoxCollider box in bar.GetComponentsInChildren<BoxCollider>()) box.size = new Vector3(80, 40, 1);
	}

	static Texture2D texture(string name, int w, int h)
	{
		// Only a named blank texture of the given size.
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}

	/// <summary>An inline image (BBInlineImage): a quad for the picture, a collider, and a zoom on click (BBImageBigifier).</summary>
	static GameObject inlineImagePrefab()
	{
		GameObject image = prefab("InlineImage");
		// The collider makes the image clickable.
		image.AddComponent<BoxCollider>();
		BBInlineImage inline = image.AddComponent<BBInlineImage>();
		// A 1x1 quad sized by the image; it shows the picture and is also what zooms.
		inline.imageRenderer = quad("Picture", image, 0, 0, 1, 1).GetComponent<Renderer>();
		image.AddComponent<BBImageBigifier>().imageToBigify = inline.imageRenderer.gameObject;
		return image;
	}

	/// <summary>A third of the page: taps on it and swipes over it go to the navigation (BBTapRecognizer, BBSwipeRecognizer).</summary>
	static void tapZone(string name, int third, GameObject navigation)
	{
		// x = (third - 1) * 1024 / 3: about -341.3, 0 and 341.3 for thirds 0, 1 and 2.
		GameObject zone = obj(name, ui, (third - 1) * Screen.width / 3f, 0);
		// z = 10 is nearer the cameras than the paper (20) but farther than the UI buttons at 0.
		zone.transform.localPosition += new Vector3(0, 0, 10);
		// A third of the width, about 341.3, and the screen height less 120, so 648 high.
		zone.AddComponent<BoxCollider>().size = new Vector3(Screen.width / 3f, Screen.height - 120, 1);
		BBTapRecognizer tap = zone.AddComponent<BBTapRecognizer>();
		tap.target = navigation;
		// "tapLeft", "tapCenter" or "tapRight" by third.
		tap.message = new string[] { "tapLeft", "tapCenter", "tapRight" }[third];
		// The normalized range is that third of the screen; third 1 gives (0.333,0) to (0.667,1).
		tap.normalizedMinimum = new Vector2(third / 3f, 0);
		tap.normalizedMaximum = new Vector2((third + 1) / 3f, 1);
		SwipeDirection[] directions = { SwipeDirection.SwipeUp, SwipeDirection.SwipeDown, SwipeDirection.SwipeLeft, SwipeDirection.SwipeRight };
		string[] messages = { "swipeUp", "swipeDown", "swipeLeft", "swipeRight" };
		// Four swipe recognizers per zone, one per direction, all messaging the navigation object.
		for (int i = 0; i < 4; i++)
		{
			BBSwipeRecognizer swipe = zone.AddComponent<BBSwipeRecognizer>();
			swipe.target = navigation;
			swipe.message = messages[i];
			swipe.detectionDirection = directions[i];
		}
	}

	/// <summary>Life and talent (BBWidgetStatus on a text mesh), life slots and fitness, parked above the screen until the tab slides down (BBTabSlider).</summary>
	static void statusTab()
	{
		// Upper right: (330,280).
		GameObject widget = obj("StatusWidget", ui, 330, 280);
		widget.AddComponent<Renderer>();
		widget.AddComponent<TextMesh>().font = new Font();
		widget.AddComponent<BBWidgetStatus>();
		GameObject slots = obj("LifeSlots", widget, 0, -60);
		label("Caption", slots, "Life slots:", -60, 0);
		// Life and fitness values are read from the inventory items "life" and "fitness".
		label("Value", slots, "", 40, 0).gameObject.AddComponent<BBInventoryStatWithSlots>().itemID = "life";
		GameObject fitness = obj("Fitness", widget, 0, -90);
		label("Caption", fitness, "Fitness:", -60, 0);
		label("Value", fitness, "", 40, 0).gameObject.AddComponent<BBInventoryItemQuantity>().itemID = "fitness";
		// The tab slider is a root object; it moves the widget 400 units.
		BBTabSlider tab = obj("StatusTab", null).AddComponent<BBTabSlider>();
		tab.tabButton = widget;
		tab.movementDistance = 400;
	}

	/// <summary>The settings (a BBUIPanelCrusher, crushed once the scene has loaded): the toggles, font size and style, free choice, languages, the bookmark list, the close button with its click (BBSoundEffect); beside it an ambient sound (BBStandaloneSound).</summary>
	static GameObject settingsPanel()
	{
		// A looping 30-second ambience, a root object separate from the panel.
		audio(obj("Ambience", null), clip("ambience", 30), true).gameObject.AddComponent<BBStandaloneSound>();
		GameObject panel = obj("SettingsPanel", ui);
		// z = -30, between the map at -35 and the page.
		panel.transform.localPosition = new Vector3(0, 0, -30);
		// An empty list of children to activate.
		panel.AddComponent<BBUIPanelCrusher>().kidsToActivate = new GameObject[0];
		panel.AddComponent<BBSettingsWindow>();
		sprite("Background", panel, "settingsFrame", 0, 0, 900, 640);
		// names, captions, keys and notifications are parallel arrays of six; the loop runs over
		// names.Length, so all four must match.
		string[] names = { "Music", "SoundEffects", "QuickDice", "BackButtons", "SkipIntro", "RetroSkin" };
		string[] captions = { "Music", "Sound effects", "Quick dice", "Back buttons", "Skip intro", "Retro skin" };
		string[] keys = { "BBMusicOn", "BBSoundEffectsOn", "BBQuickdiceOn", "BBShowBackButtons", "BBSkipIntro", "BBSkinMode" };
		string[] notifications = { "BBSoundSettingsChanged", "BBSoundSettingsChanged", null, null, null, "BBSkinDidChange" };
		for (int i = 0; i < names.Length; i++)
		{
			// Toggles run down the left side at y 260, 210, 160, 110, 60 and 10.
			GameObject toggle = button(names[i], panel, captions[i], -300, 260 - 50 * i);
			toggle.AddComponent<UICheckbox>();
			BBSettingsToggle setting = toggle.AddComponent<BBSettingsToggle>();
			setting.prefKey = keys[i];
			// Compares the key's text: only "BBShowBackButtons" defaults to 1, the rest to 0.
			setting.defaultValue = keys[i] == "BBShowBackButtons" ? 1 : 0;
			// Three toggles post nothing: quick dice, back buttons and skip intro.
			setting.notification = notifications[i];
		}
		// Screen lock goes below the last toggle, at -40.
		GameObject screenLock = button("ScreenLock", panel, "Lock orientation", -300, -40);
		screenLock.AddComponent<UICheckbox>();
		screenLock.AddComponent<BBUIScreenLock>();

		// The font size label sits at x 100, between A- at 20 and A+ at 180.
		UILabel size = label("FontSize", panel, "", 100, 260);
		standalone(button("FontSmaller", panel, "A-", 20, 260)).AddComponent<BBFontSizeAdjustmentAction>().fontSizeLabel = size;
		BBFontSizeAdjustmentAction bigger = standalone(button("FontBigger", panel, "A+", 180, 260)).AddComponent<BBFontSizeAdjustmentAction>();
		bigger.fontSizeLabel = size;
		// Found by name; only the smaller button's step is set here, to -1.
		GameObject.Find("FontSmaller").GetComponent<BBFontSizeAdjustmentAction>().fontAdjustmentStep = -1;
		GameObject style = standalone(button("FontStyle", panel, "", 100, 210));
		// This content component is given no key.
		style.GetComponentInChildren<UILabel>().gameObject.AddComponent<BBUILabelContent>();
		style.AddComponent<BBFontStyleAdjustmentAction>().fontStyleLabel = style.GetComponentInChildren<UILabel>();
		standalone(button("FreeChoice", panel, "Free choice", 100, 160)).AddComponent<BBFreeChoiceButtonAction>();
		button("HideButtons", panel, "Hide page buttons", 100, 110).AddComponent<BBHidePageButtonsAction>();
		string[] languages = { "English", "Francais", "Espanol" };
		BBLanguage[] codes = { BBLanguage.ENGLISH, BBLanguage.FRENCH, BBLanguage.SPANISH };
		// Languages at x = -100, 100 and 300, y 60.
		for (int i = 0; i < 3; i++) button(languages[i], panel, languages[i], -100 + 200 * i, 60).AddComponent<BBChangeLanguageAction>().language = codes[i];

		GameObject list = obj("BookmarkList", panel, 100, 0);
		BBBookmarkListDisplay bookmarks = list.AddComponent<BBBookmarkListDisplay>();
		// The note label's content component is passed to the list.
		bookmarks.note = label("Note", list, "", 0, 0).gameObject.AddComponent<BBUILabelContent>();
		GameObject row = prefab("BookmarkRow");
		row.AddComponent<BoxCollider>().size = new Vector3(300, 40, 1);
		// Each row is 300x40, labelled, and sends buttonDidPress to itself.
		BBBookmarkItemDisplay rowDisplay = row.AddComponent<BBBookmarkItemDisplay>();
		rowDisplay.label = label("Label", row, "", 0, 0);
		message(row, row, "buttonDidPress");
		bookmarks.bookmarkPrefab = row;

		GameObject close = button("CloseSettings", panel, "Close", 350, -280);
		close.AddComponent<BBCloseSettingsWindowAction>();
		// The close button plays its own click clip.
		audio(close, clip("buttonClick", 0.2f), false);
		close.AddComponent<BBSoundEffect>();
		return panel;
	}

	/// <summary>
	/// "InventoryCreator" opens the inventory (a BBPopupContainer closed through its BBPopupFrame)
	/// on "BBShowInventory" and removes itself; the inventory makes the next creator (BBPrefabulator).
	/// </summary>
	static void inventoryCreator()
	{
		// Made first, empty, so the inventory's next creator can reference it.
		GameObject creator = prefab("InventoryCreator");
		GameObject inventory = prefab("Inventory");
		// z = -20 relative to where the inventory is placed.
		inventory.transform.localPosition = new Vector3(0, 0, -20);
		BBPopupContainer container = inventory.AddComponent<BBPopupContainer>();
		// The frame and backing are plain child objects of the inventory.
		container.frameCamera = obj("Frame", inventory);
		container.frameCamera.AddComponent<BBPopupFrame>();
		container.backingCamera = obj("Backing", inventory);
		sprite("Background", inventory, "inventoryFrame", 0, 0, 500, 500);
		label("Title", inventory, "Inventory", 0, 220);
		// The usable list sits 150 above the inventory's centre.
		usableList(obj("Usable", inventory, 0, 150));
		// Close sends closePopup to the inventory itself.
		message(button("CloseInventory", inventory, "Close", 0, -220), inventory, "closePopup");
		// Each inventory makes the next creator 0.1 s in.
		BBPrefabulator next = obj("NextCreator", inventory).AddComponent<BBPrefabulator>();
		next.prefabToFabulate = creator;
		next.fabulationDelay = 0.1f;
		BBInventoryCreator make = creator.AddComponent<BBInventoryCreator>();
		// Landscape and portrait share one inventory prefab.
		make.landscapePrefab = make.portraitPrefab = inventory;
		// The first creator goes into the scene now, renamed back from the clone name.
		Object.Instantiate(creator).name = "InventoryCreator";
	}

	/// <summary>A list of the usable items (BBInventoryUsable), one BBInventoryItemButton each.</summary>
	static BBInventoryUsable usableList(GameObject go)
	{
		BBInventoryUsable usable = go.AddComponent<BBInventoryUsable>();
		// Only items in the "usable" category.
		usable.categories = new string[] { "usable" };
		// The list label is named "Empty".
		usable.listLabel = label("Empty", go, "", 0, 0);
		// Each call makes its own item prefab, so the inventory and combat lists do not share one.
		GameObject item = prefab("UsableItem");
		item.AddComponent<BoxCollider>().size = new Vector3(300, 40, 1);
		item.AddComponent<BBInventoryItemButton>().label = label("Label", item, "", 0, 0);
		usable.buttonPrefab = item;
		return usable;
	}

	/// <summary>The fight (GACombatController) on a sheet parked below the screen, sliding in (GACombatSheetSlider, BBCombatSheetSlider); its options panel (GACombatOptions), collapsed until popped, lists the usable items.</summary>
	static void combat()
	{
		// y = -1500, far below the bottom edge at -384.
		GameObject sheet = obj("Combat", ui, 0, -1500);
		// z = -10 is added, nearer the cameras than the page.
		sheet.transform.localPosition += new Vector3(0, 0, -10);
		GACombatController combat = sheet.AddComponent<GACombatController>();
		sheet.AddComponent<GACombatSheetSlider>().oneVsOneVerticalOffset = 0;
		sheet.AddComponent<BBCombatSheetSlider>().slideOffset = 0;
		sprite("Background", sheet, "combatSheet", 0, 0, 800, 500);
		// Player and proxy on the left at x -250, enemies on the right at 250, rows at y 120 and
		// 40.
		combat.player = combatant("Player", sheet, -250, 120);
		combat.proxy = combatant("Proxy", sheet, -250, 40);
		combat.enemy1 = combatant("Enemy1", sheet, 250, 120);
		combat.enemy2 = combatant("Enemy2", sheet, 250, 40);
		// Critical labels sit above each side at y 200.
		combat.playerCritical = label("PlayerCritical", sheet, "Critical!", -250, 200).gameObject;
		combat.enemyCritical = label("EnemyCritical", sheet, "Critical!", 250, 200).gameObject;
		combat.fitnessBonusIndicator = sprite("FitnessBonus", sheet, "fitnessBonus", -120, 120, 32, 32);
		// Dice rows at x -350 and 150; diceResults fixes y at -120.
		combat.playerDiceResults = diceResults("PlayerDice", sheet, -350);
		combat.enemyDiceResults = diceResults("EnemyDice", sheet, 150);
		combat.battleViewer = obj("BattleViewer", sheet);
		GameObject options = obj("CombatOptions", sheet, 0, 0);
		// Options are 5 nearer the cameras than the sheet.
		options.transform.localPosition += new Vector3(0, 0, -5);
		options.AddComponent<UIPanel>();
		sprite("Background", options, "optionsFrame", 0, 0, 500, 400);
		// The combat list's item prefab is renamed "CombatUsableItem".
		usableList(obj("Usable", options, 0, 120)).buttonPrefab.name = "CombatUsableItem";
		// message returns the button, so the notify action goes on the same close button.
		GameObject close = message(button("CloseOptions", options, "Back to the fight", 0, -160), sheet, "closeOptions");
		close.AddComponent<BBNotifyGACombatAction>().combatController = combat;
		sheet.AddComponent<GACombatOptions>().optionsPanel = options;
		// Collapsed to float.Epsilon scale, like the achievement popup.
		options.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
	}

	static GACombatant combatant(string name, GameObject parent, float x, float y)
	{
		GACombatant c = obj(name, parent, x, y).AddComponent<GACombatant>();
		c.label = label("Label", c.gameObject, "", 0, 0);
		return c;
	}

	static GACombatDiceResults diceResults(string name, GameObject parent, float x)
	{
		// All dice rows sit at y -120.
		GACombatDiceResults results = obj(name, parent, x, -120).AddComponent<GACombatDiceResults>();
		results.dice = new GADiceDisplay[6];
		for (int i = 0; i < 6; i++)
		{
			results.dice[i] = sprite("Die" + i, results.gameObject, "die1", 0, 0, 40, 40).gameObject.AddComponent<GADiceDisplay>();
			// Six "die1" dice, each starting inactive.
			results.dice[i].gameObject.SetActive(false);
		}
		return results;
	}

	/// <summary>"DiceThrower" (BBDiceThrower) with six dice (BBDie) and the player's, enemy's and fitness textures.</summary>
	static void diceThrower()
	{
		GameObject go = obj("DiceThrower", ui);
		// z = -45, between the big image at -40 and the dialog at -50.
		go.transform.localPosition = new Vector3(0, 0, -45);
		BBDiceThrower thrower = go.AddComponent<BBDiceThrower>();
		thrower.dice = new BBDie[6];
		// Dice at x = -250, -150 and on to 250, 60 units square.
		for (int i = 0; i < 6; i++) thrower.dice[i] = quad("Die" + i, go, -250 + 100 * i, 0, 60, 60).AddComponent<BBDie>();
		// Textures in the order player, enemy, fitness.
		thrower.diceTextures = new Texture[] { texture("playerDice", 64, 64), texture("enemyDice", 64, 64), texture("fitnessDice", 64, 64) };
	}

	/// <summary>"BigMap" (BBBigMap): the map (BBMapPanel) with the player's marker, and a close button.</summary>
	static GameObject bigMap()
	{
		GameObject go = obj("BigMap", ui);
		// z = -35, between the settings at -30 and the big image at -40.
		go.transform.localPosition = new Vector3(0, 0, -35);
		BBBigMap map = go.AddComponent<BBBigMap>();
		map.blackFlag = quad("Backdrop", go, 0, 0, Screen.width, Screen.height);
		map.imageCanvas = obj("MapCanvas", go);
		GameObject panel = obj("Map", map.imageCanvas);
		panel.AddComponent<BBMapPanel>();
		// A 1024x1024 map image.
		quad("MapImage", panel, 0, 0, 1024, 1024).GetComponent<Renderer>().material.mainTexture = texture("map", 1024, 1024);
		// The marker is a child of the map panel, so it moves with the map.
		map.playerPoint = obj("PlayerMarker", panel);
		label("Label", map.playerPoint, "You are here", 0, 0);
		// Top right; doCloseMap goes to "BigMap" itself.
		map.exitButton = message(button("CloseMap", go, "Close map", 420, 340), go, "doCloseMap");
		UIViewport viewport = obj("MapCamera", map.imageCanvas).AddComponent<UIViewport>();
		viewport.sourceCamera = uiCamera;
		// Corners at (-400,300) and (400,-300) mark an 800x600 rectangle centred on the canvas.
		viewport.topLeft = obj("TopLeft", map.imageCanvas, -400, 300).transform;
		viewport.bottomRight = obj("BottomRight", map.imageCanvas, 400, -300).transform;
		// 384 for a 768-high screen, half the height, as in camera.
		viewport.fullSize = Screen.height / 2f;
		return go;
	}
}
