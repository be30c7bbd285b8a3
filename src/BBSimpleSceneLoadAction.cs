using UnityEngine;

/// <summary>
/// A button that loads sceneName, through the scene's fading BBSceneLoader when there is one.
/// </summary>
public class BBSimpleSceneLoadAction : BBSceneLoadController
{
	public string sceneName;

	public void OnClick()
	{
		loadLevelInBackground(sceneName);
	}
}
