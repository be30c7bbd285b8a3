using UnityEngine;
using System.Collections;

/// <summary>
/// Makes the inline images of the shown section from imagePrefab (a BBInlineImage) and keeps them,
/// so a reflow places the same objects again; clearCache drops them for a new section or skin.
/// </summary>
public class BBImageManager : MonoBehaviour
{
	public GameObject imagePrefab;

	Hashtable images = new Hashtable();

	/// <summary>
	/// A new image is sized by the book, starts loading and gains its image achievement.
	/// </summary>
	public BBInlineImage imageWithName(string imageName, GameObject page)
	{
		GameObject image = images[imageName] as GameObject;
		if (image != null)
		{
			image.transform.parent = page.transform;
			return image.GetComponent<BBInlineImage>();
		}

		image = NGUITools.AddChild(page, imagePrefab);
		images[imageName] = image;

		BBInlineImage inlineImage = image.GetComponent<BBInlineImage>();
		inlineImage.imageName = imageName;
		inlineImage.listedImageSize = BBGameController.instance.book.imageSizeForKey(imageName);
		inlineImage.loadTexture();
		BBAchievementController.instance.gainAchievementWithImage(imageName);
		return inlineImage;
	}

	/// <summary>
	/// Takes the images off their pages before the pages are destroyed.
	/// </summary>
	public void releaseImages()
	{
		foreach (GameObject image in images.Values)
		{
			image.transform.parent = transform;
		}
	}

	public void clearCache()
	{
		foreach (GameObject image in images.Values)
		{
			Destroy(image);
		}
		images.Clear();
	}
}
