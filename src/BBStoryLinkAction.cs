using UnityEngine;

/// <summary>
/// The button of a story link on a page. A click on an inactive link does nothing; a plain link is
/// followed, any other hands its delegateAction to the master layout with the link.
/// </summary>
public class BBStoryLinkAction : MonoBehaviour
{
	public BBStoryLink storyLink;
	public BBMasterLayout masterLayout;
	public bool isActive;

	public void OnClick()
	{
		if (!isActive)
		{
			return;
		}

		if (storyLink.delegateAction == string.Empty)
		{
			masterLayout.linkActionTo(storyLink.sectionID);
			return;
		}

		masterLayout.gameObject.SendMessage(storyLink.delegateAction, storyLink);
	}
}
