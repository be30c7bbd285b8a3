/*
 * Starts scene loads through the BBSceneLoader object found by name, sending it fadeAndloadScene.
 * When that object is absent, it falls back to an immediate Application.LoadLevel.
 */
using UnityEngine;

public class BBSceneLoadController : MonoBehaviour
{
    public GameObject backgroundLoader;

    public virtual void loadLevelInBackground(string sceneToLoad)
    {
        backgroundLoader = GameObject.Find("BBSceneLoader");
        if (backgroundLoader == null)
        {
            Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
            Application.LoadLevel(sceneToLoad);
            return;
        }
		
		// be aware that this may trigger an exception here - 
		// its trying to make us robust against future possible 
		// scene name changes in this case
		if(sceneToLoad == "mainMenu" || sceneToLoad == "MainMenu") {
			BBSceneLoader loader = (BBSceneLoader)backgroundLoader.GetComponent(typeof(BBSceneLoader));
			if(loader != null) {
				loader.loadNumberedScene = true;
				loader.sceneNumber = 1;
			}
		}
		
        backgroundLoader.SendMessage("fadeAndloadScene", sceneToLoad, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void loadLevelInBackground(int sceneToLoadNumber)
    {
        backgroundLoader = GameObject.Find("BBSceneLoader");
        if (backgroundLoader == null)
        {
            Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
            Application.LoadLevel(sceneToLoadNumber);
            return;
        }
		
		BBSceneLoader loader = (BBSceneLoader)backgroundLoader.GetComponent(typeof(BBSceneLoader));
		if(loader != null) {
			loader.loadNumberedScene = true;
			loader.sceneNumber = sceneToLoadNumber;
		}
		
        // The name is empty because the loader was switched to numbered mode above.
        // DontRequireReceiver means no error is raised if nothing handles the message.
        backgroundLoader.SendMessage("fadeAndloadScene", string.Empty, SendMessageOptions.DontRequireReceiver);
    }

}
