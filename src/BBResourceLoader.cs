using UnityEngine;
using System.Collections;

/// <summary>
/// Finds images in Resources: a book image by name in the current book's image folders (high, then
/// normal, then low resolution), or a direct resource path. A missing image gives a blank placeholder.
/// </summary>
public static class BBResourceLoader
{
	static Texture placeholder;

	/// <summary>
	/// After delay seconds (a coroutine on host, so it stops if host is hidden first) the image is put
	/// on target; with isResourcePath the name is a path under Resources, not a book image.
	/// </summary>
	public static void findFullRezImage(MonoBehaviour host, string imageName, Material target, float delay, bool isResourcePath = false)
	{
		host.StartCoroutine(loadImage(imageName, target, delay, isResourcePath));
	}

	static IEnumerator loadImage(string imageName, Material target, float delay, bool isResourcePath)
	{
		yield return new WaitForSeconds(delay);
		target.mainTexture = isResourcePath ? orPlaceholder(Resources.Load(imageName) as Texture) : imageWithName(imageName);
	}

	public static Texture imageWithName(string imageName)
	{
		BBBook book = BBGameController.instance.book;
		foreach (string folder in new string[] {book.imagesDirectoryHighrez(), book.imagesDirectory(), book.imagesDirectoryLowrez()})
		{
			Texture texture = Resources.Load(folder + imageName) as Texture;
			if (texture != null)
			{
				return texture;
			}
		}
		return orPlaceholder(null);
	}

	static Texture orPlaceholder(Texture texture)
	{
		if (texture != null)
		{
			return texture;
		}
		if (placeholder == null)
		{
			placeholder = new Texture2D(2, 2);
			placeholder.name = "placeholder";
		}
		return placeholder;
	}
}
