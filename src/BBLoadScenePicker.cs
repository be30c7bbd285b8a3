/*
 * Loads scenes by name, fading through the BBSceneLoader object when the scene has one and calling
 * Application.LoadLevel directly when it does not; enabling the component starts the intro scene.
 */
using UnityEngine;

public class BBLoadScenePicker : MonoBehaviour {

    public GameObject backgroundLoader;
    public int osVersionForVideo;
	public string mainMenuSceneName = "mainMenu";
	public string introSceneName = "introScene";
	public bool hasVideo = true;

	// Use this for initialization
	void OnEnable () {
		loadScene(introSceneName);
	}
	
	public void loadiOS()
	{
		loadScene(mainMenuSceneName);
	}
    
    public void loadScene(string sceneName)
    {
        // The loader is looked up by object name on each call, which replaces whatever
        // backgroundLoader held before.
        backgroundLoader = GameObject.Find("BBSceneLoader");

        if (backgroundLoader == null)
        {
            Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
            Application.LoadLevel(sceneName);
            return;
        }

        BBSceneLoader loadScript = backgroundLoader.GetComponent<BBSceneLoader>();

        BBAnimationHelper.playOnNextFrame(this, () => { 
            loadScript.fadeAndloadScene(sceneName);
        });
    }

    public void loadMainMenu()
    {
        Debug.Log("VideoPlayer: loadMainMenu");
		loadScene(mainMenuSceneName);
    }
}
