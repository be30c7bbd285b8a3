using UnityEngine;

/// <summary>
/// The main menu's check for a newer book. No cloud service is offered, so it never finds one and
/// reports the check as complete on the frame after Start, once every observer has registered.
/// </summary>
public class BBCloudDownloader : MonoBehaviour {

	void Start()
	{
		BBAnimationHelper.playOnNextFrame(this, () => {
			BBNotificationServer.instance.postNotification("BBCloudDownloadIsComplete");
		});
	}
}
