using UnityEngine;
using System.Collections;

/// <summary>
/// Finds images in Resources: a book image by name in the current book's image folders (high, then
/// normal, then low resolution), or a direct resource path. A missing image gives a blank placeholder.
/// </summary>
public static class BBResourceLoader
{
	static Texture placeholder;

	public static void findFullRezImage(MonoBehaviour host, string imageName, Material target, float delay)
	{
		findFullRezImage(host, imageName, target, delay, false);
	}

	/// <summary>
	/// After delay seconds (a coroutine on host, so it stops if host is hidden first) the image is put
	/// on target; with isResourcePath the name is a path under Resources, not a book image.
	/// </summary>
	public static void findFullRezImage(MonoBehaviour host, string imageName, Material target, float delay, bool isResourcePath)
	{
		host.StartCoroutine(loadImage(imageName, target, delay, isResourcePath));
	}

	static IEnumerator loadImage(string imageName, Material target, float delay, bool isResourcePath)
	{
		yield return new WaitForSeconds(delay);

		if (!isResourcePath)
		{
			target.mainTexture = imageWithName(imageName);
			yield break;
		}

		Texture texture = Resources.Load(imageName) as Texture;
		if (texture == null)
		{
			texture = placeholderTexture();
		}
		target.mainTexture = texture;
	}

	public static Texture imageWithName(string imageName)
	{
		BBBook book = BBGameController.instance.book;
		Texture texture = Resources.Load(book.imagesDirectoryHighrez() + imageName) as Texture;
		if (texture == null)
		{
			texture = Resources.Load(book.imagesDirectory() + imageName) as Texture;
		}
		if (texture == null)
		{
			texture = Resources.Load(book.imagesDirectoryLowrez() + imageName) as Texture;
		}
		if (texture == null)
		{
			texture = placeholderTexture();
		}
		return texture;
	}

	static Texture placeholderTexture()
	{
		if (placeholder == null)
		{
			placeholder = new Texture2D(2, 2);
			placeholder.name = "placeholder";
		}
		return placeholder;
	}
}
