/*
 * Cycles through the font sets and shows the selected font's configured display name on a label,
 * both after late loading and on each press.
 */
using UnityEngine;

public class BBFontStyleAdjustmentAction : MonoBehaviour {
	public UILabel fontStyleLabel;
	public int fontAdjustmentStep = 1;

	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}

	public void lateLoad() {
		var keyString = BBFontController.instance.keyForTextFont() + " font name";
		if (BBConfigManager.instance.stringForKey(keyString) == null) {
			return;
		}

		fontStyleLabel.SendMessage("setLabelContent", BBConfigManager.instance.stringForKey(keyString), SendMessageOptions.DontRequireReceiver);
	}

	private void doTouchUp() {
		// The index changes before the name lookup. If no name is configured, the label update and
		// the notification are skipped, although the index has already moved.
		BBFontController.instance.incrementFontSetIndex(fontAdjustmentStep);

		var keyString = BBFontController.instance.keyForTextFont() + " font name";
		if (BBConfigManager.instance.stringForKey(keyString) == null) {
			return;
		}

		fontStyleLabel.SendMessage("setLabelContent", BBConfigManager.instance.stringForKey(keyString), SendMessageOptions.DontRequireReceiver);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
