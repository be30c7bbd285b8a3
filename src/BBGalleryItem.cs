using UnityEngine;

/// <summary>
/// A gallery entry: the image it shows big when its child BBImageBigifier is clicked.
/// </summary>
public class BBGalleryItem : MonoBehaviour
{
	public string imageName;
}
