using UnityEngine;

/// <summary>
/// On the object named "BBSceneLoader": fades the screen out with the scene's SimpleFader, then
/// loads the scene by name, or by sceneNumber when loadNumberedScene is set.
/// </summary>
public class BBSceneLoader : MonoBehaviour
{
	public bool loadNumberedScene;
	public int sceneNumber;

	string sceneToLoad;

	public void fadeAndloadScene(string sceneName)
	{
		sceneToLoad = sceneName;

		BBSimpleFader fader = GameObject.Find("SimpleFader").GetComponent<BBSimpleFader>();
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
