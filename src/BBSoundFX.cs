/*
 * Plays sound for the whole game and survives scene loads. Each effect clip plays through the
 * first idle AudioSource in sources, while two BBSoundFader objects carry the background and
 * combat music. Start fills any empty music clips, applies the PlayerPrefs sound settings and
 * subscribes to notifications, each named like a public method here. effectsOn and musicOn mirror
 * those preferences, which default to off, and gate playback. A scene load reapplies the settings
 * and subscribes again after a short delay.
 */
using UnityEngine;

public class BBSoundFX : MonoBehaviour {
	
	public AudioClip buttonClick;	
	public AudioClip pageFlip;
	public AudioClip theEnd;
	public AudioClip trade;
	public AudioClip fight;
	public AudioClip roll;
	public AudioClip combatHit;
	public AudioClip achievementGained;
	public AudioClip achievementButton;
	
	public AudioClip backgroundMusic;
	public AudioClip battleMusic;
	
	/// <summary>
	/// Searched by clip name in playSoundWithName.
	/// </summary>
	public AudioClip[] namedClips;
	
	public BBSoundFader musicSourceBackground;
	public BBSoundFader musicSourceCombat;
	
	/// <summary>
	/// A pool of effect players; when every one is busy, a new effect is dropped.
	/// </summary>
	public AudioSource[] sources;
	
	public bool effectsOn = true;
	public bool musicOn = true;
	
	

	// Use this for initialization
	void Start () {
		loadFromConfig();
		DontDestroyOnLoad(gameObject);
		BBSoundSettingsChanged();
		setupObservers();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("APPLICATION PAUSE IN SOUND FX: " + pauseStatus);
		handleSleep(pauseStatus);
	}

	/// <summary>
	/// Pausing fades both music sources to zero over 0.2 seconds without stopping them. Resuming
	/// rereads BBMusicOn and fades the background back in, but not in scene 0.
	/// </summary>
	void handleSleep(bool didGoToSleep)
	{
		if (didGoToSleep) {
			
			musicSourceBackground.fadeToZero(0.2f);
			musicSourceCombat.fadeToZero(0.2f);
			
		} else {
			//possibility to turn these off in the settings
			if (PlayerPrefs.GetInt("BBMusicOn",0) == 0) {
				musicOn = false;
				musicSourceBackground.fadeOut();
				musicSourceCombat.fadeOut();
				BBNotificationServer.instance.postNotification("BBTimelineSoundFadeOutNotification");
			} else {
				Debug.Log("MUSIC SHOULD BE ON");
				musicOn = true;
				if (Application.loadedLevel > 0) {
					musicSourceBackground.fadeIn();
				}
			}

		}
		
	}
	
	void loadFromConfig()
	{
		// A clip already assigned in the scene is kept; only empty sources get the defaults.
		if (musicSourceBackground.audio.clip == null) {
			musicSourceBackground.audio.clip = backgroundMusic;
		}
		if (musicSourceCombat.audio.clip == null) {
			musicSourceCombat.audio.clip = battleMusic;			
		}
	}
	
	void setupObservers()
	{
		// Returns early when no notification server exists, so nothing is subscribed on that call.
		if (BBNotificationServer.instance == null) {
			return;
		}

		BBNotificationServer.instance.addObserver(gameObject,"BBCrossfadeToNothing");
		BBNotificationServer.instance.addObserver(gameObject,"BBSoundSettingsChanged");
		BBNotificationServer.instance.addObserver(gameObject,"BBCrossfadeToBackground");
		BBNotificationServer.instance.addObserver(gameObject,"BBCrossfadeToCombat");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayRoll");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayPageFlip");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayBoxCheck");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayFight");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayTradeSound");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayCombatHit");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayWhipHit");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayActivate");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayAchievementGained");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayAchievementButton");
		BBNotificationServer.instance.addObserver(gameObject,"BBPlayTheEnd");
		BBNotificationServer.instance.addObserver(gameObject,"BBKillMusic");
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Invoke runs setupObservers 0.25 seconds later instead of during the level load itself.
		Invoke("setupObservers",0.25f);
		BBSoundSettingsChanged();
	}
	
	/// <summary>
	/// Stops both sources at once with no fade, and only while music is on.
	/// </summary>
	public void BBKillMusic()
	{
		if (musicOn == false) {
			return;
		}
		musicSourceBackground.audio.Stop();
		musicSourceCombat.audio.Stop();
	}
	
	public void BBCrossfadeToNothing()
	{
		if (musicOn == false) {
			return;
		}
		musicSourceBackground.fadeOut();
		musicSourceCombat.fadeOut();
	}
	
	public void BBCrossfadeToBackground()
	{
		// Combat music fades out in every case, even when the config flag or musicOn keeps the
		// background from fading in.
		musicSourceCombat.fadeOut();
		if (BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu")) {
			return;
		}
		if (musicOn == false) {
			return;
		}
		musicSourceBackground.fadeIn();
	}
	
	public void BBCrossfadeToCombat()
	{
		musicSourceBackground.fadeOut();
		if (BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu")) {
			return;
		}
		if (musicOn == false) {
			return;
		}

		musicSourceCombat.fadeIn();
	}
	
	public void BBSoundSettingsChanged()
	{
		if (PlayerPrefs.GetInt("BBSoundEffectsOn",0) == 0) {
			effectsOn = false;
		} else {
			effectsOn = true;
		}
		
		if (PlayerPrefs.GetInt("BBMusicOn",0) == 0) {
			musicOn = false;
			musicSourceBackground.fadeOut();
			musicSourceCombat.fadeOut();
			BBNotificationServer.instance.postNotification("BBTimelineSoundFadeOutNotification");
		} else {
			Debug.Log("MUSIC SHOULD BE ON");
			musicOn = true;
			// The background is faded in only when it is not already playing, since fadeIn drops
			// the volume to near zero and restarts playback.
			if (musicSourceBackground.audio.isPlaying == false 
			    && Application.loadedLevel > 0) {
				musicSourceBackground.fadeIn();
			}
		}
	}
	
	public void playSoundWithName(string soundName)
	{
		// ".caf" is stripped, so "hit.caf" matches a clip named "hit"; with no match, nothing
		// plays.
		soundName = soundName.Replace(".caf","");
		foreach(AudioClip clip in namedClips) {
			if (clip.name == soundName) {
				playClip(clip);
				return;
			}
		}
	}
	
	public void playSoundWithKey(string soundKey)
	{
		if (soundKey == null || soundKey.Length < 1) {return;}
		string filename = BBConfigManager.instance.stringForKey(soundKey);
		if (filename == null || filename.Length < 1) {return;}
		filename = filename.Replace(".caf","");
		// The clip loads from Resources under "Media/soundFX/"; a missing resource hands playClip
		// a null clip.
		AudioClip clip = (Resources.Load("Media/soundFX/" + filename) as AudioClip);
		playClip(clip);
	}
	
	public void BBPlayAchievementGained(AudioClip overrideClip)
	{
		if (overrideClip != null) {
			playClip(overrideClip);
		} else {
			playClip(achievementGained);
		}
	}
	
	public void BBPlayAchievementButton()
	{
		playClip(achievementButton);
	}
	
	public void BBPlayBoxCheck()
	{
		playClip(buttonClick);
	}
	
	public void BBPlayTradeSound()
	{
		playClip(trade);
	}
	
	public void BBPlayTheEnd()
	{
		playClip(theEnd);
	}

	public void BBPlayRoll()
	{
		playClip(roll);
	}
	
	public void BBPlayCombatHit()
	{
		playClip(combatHit);
	}

	public void BBPlayWhipHit()
	{
		// Reuses the combat hit clip at 1.3 times the pitch.
		playClipWithPitch(combatHit,1.3f);
	}
	
	public void BBPlayPageFlip()
	{
		playClip(pageFlip);
	}
	
	public void BBPlayFight()
	{
		playClip(fight);
	}
	
	public void BBPlayActivate()
	{
		playClip(buttonClick);
	}

	public void playClip(AudioClip clip)
	{
		playClipWithPitch(clip,1.0f);
	}

	public void playClipWithPitch(AudioClip clip, float pitch)
	{
		if (effectsOn == false) {
			return;
		}
		// Every effect sets the pitch again, so a reused source never keeps the pitch of an
		// earlier effect.
		foreach(AudioSource source in sources) {
			
			if (source.isPlaying == false) {
				source.clip = clip;
				source.Play();
				source.pitch = pitch;
				return;
			}
		}
	}

}
