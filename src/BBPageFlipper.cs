using UnityEngine;

/// <summary>
/// Turns the master layout's pages: forward and backward (also as the notifications the swipe
/// navigation posts) and back to the first page on a section change.
/// </summary>
public class BBPageFlipper : MonoBehaviour
{
	public BBMasterLayout masterLayout;
	public int pageIndex;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBFlipForward");
		BBNotificationServer.instance.addObserver(gameObject, "BBFlipBackward");
	}

	public void BBFlipForward()
	{
		if (pageIndex >= masterLayout.pageCount - 1)
		{
			return;
		}
		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		showPage(pageIndex + 1);
	}

	public void BBFlipBackward()
	{
		if (pageIndex <= 0)
		{
			return;
		}
		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		showPage(pageIndex - 1);
	}

	/// <summary>
	/// Shows the first page; playSound gives it the page flip sound.
	/// </summary>
	public void doSectionChangeFlip(bool playSound)
	{
		if (playSound)
		{
			BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		}
		showPage(0);
	}

	public void showPage(int index)
	{
		pageIndex = index;
		masterLayout.showPage(pageIndex);
		if (pageIndex == masterLayout.pageCount - 1)
		{
			BBNotificationServer.instance.postNotification("BBLastPageInSectionReached");
		}
	}
}
