using UnityEngine;

/// <summary>
/// On the object named "BBSceneLoader": fades the screen out with the scene's SimpleFader, when it
/// has one, then loads the scene by name, or by sceneNumber when loadNumberedScene is set.
/// </summary>
public class BBSceneLoader : MonoBehaviour
{
	public bool loadNumberedScene;
	public int sceneNumber;

	string sceneToLoad;

	public void fadeAndloadScene(string sceneName)
	{
		sceneToLoad = sceneName;

		GameObject faderObject = GameObject.Find("SimpleFader");
		if (faderObject == null)
		{
			loadScene();
			return;
		}

		BBSimpleFader fader = faderObject.GetComponent<BBSimpleFader>();
		fader.turnOnCamera();
		fader.target = gameObject;
		fader.action = "loadScene";
		fader.startFade();
	}

	void loadScene()
	{
		if (loadNumberedScene)
		{
			Application.LoadLevel(sceneNumber);
			return;
		}

		Application.LoadLevel(sceneToLoad);
	}
}
