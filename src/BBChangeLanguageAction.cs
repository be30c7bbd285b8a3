/*
 * Switches the configured language from the enum set in the inspector, reloads the main book and
 * the achievements, posts a config-updated notification and reloads the menu scene by build index.
 */
using UnityEngine;

public class BBChangeLanguageAction : MonoBehaviour {
	public BBLanguage language;
	public int sceneToLoadNumber = 1;

	private void OnClick() {
		// A language other than these three leaves the configuration unchanged but still goes
		// through every reload below.
		if (language == BBLanguage.ENGLISH) {
			BBConfigManager.instance.changeLanguage("en");
		}
		if (language == BBLanguage.FRENCH) {
			BBConfigManager.instance.changeLanguage("fr");
		}
		if (language == BBLanguage.SPANISH) {
			BBConfigManager.instance.changeLanguage("es");
		}
		BBGameController.reloadMainBook();
		BBAchievementController.instance.reloadAchievements();

		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		
		reloadMainMenu();
	}

	private void reloadMainMenu() {
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;

		if (sceneLoader == null) {
			print("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		sceneLoader.loadLevelInBackground(sceneToLoadNumber);
	}
}
