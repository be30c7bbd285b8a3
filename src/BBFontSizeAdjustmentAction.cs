/*
 * Steps the stored font size by a fixed amount, clamps it to the configured range, saves it, shows
 * it on a label and announces the font change.
 */
using UnityEngine;

public class BBFontSizeAdjustmentAction : MonoBehaviour {
	public UILabel fontSizeLabel;
	public int fontAdjustmentStep = 1;

	private void Start() {
		float fSize = PlayerPrefs.GetFloat("BBFontSize", 10f);
		fontSizeLabel.text = "" + fSize;
	}

	private void doTouchUp() {
		float fSize = PlayerPrefs.GetFloat("BBFontSize", 10f);
		int fMax = BBConfigManager.instance.intForKey("maxFontSize");
		int fMin = BBConfigManager.instance.intForKey("minFontSize");

		fSize += fontAdjustmentStep;

		// The maximum is applied first, so if the minimum were above the maximum, the minimum
		// wins. For example, 24 + 1 with a maximum of 24 stays 24.
		if (fSize > fMax) fSize = fMax;
		if (fSize < fMin) fSize = fMin;

		PlayerPrefs.SetFloat("BBFontSize", fSize);
		fontSizeLabel.text = "" + fSize;
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
