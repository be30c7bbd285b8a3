/*
 * Opens the full-screen image view for a clicked image when the config allows zooming, hiding the
 * page buttons first. An inline image on this object is shown from its current texture at its
 * final size, over a backdrop whose color depends on the skin. Otherwise, a gallery item on the
 * parent is loaded by name at the default size.
 */
using UnityEngine;

public class BBImageBigifier : MonoBehaviour {
	public GameObject imageToBigify;

	void OnClick() {
		if (BBConfigManager.instance.boolForKey(("allow image zooming")) == false) {
			Debug.Log("image zooming is dissallowed");
			return;
		}

		BBNotificationServer.instance.postNotification("BBHidePageButtons");

		var inlineImage = GetComponent<BBInlineImage>();
		if (inlineImage != null) {
			handleInline(inlineImage);
			return;
		}

		var galleryItem = (BBGalleryItem)transform.parent.GetComponent(typeof(BBGalleryItem));
		if (galleryItem != null) {
			handleGalleryItem(galleryItem);
			return;
		}
	}

	void handleInline(BBInlineImage inlineImage) {
		var bigImageObj = GameObject.Find("bigImage");
		// Skin mode 0 gives a black backdrop, and any other value gives white.
		if (PlayerPrefs.GetInt("BBSkinMode", 0) == 0) {
			bigImageObj.SendMessage("setFlagColor", Color.black, SendMessageOptions.DontRequireReceiver);
		} else {
			bigImageObj.SendMessage("setFlagColor", Color.white, SendMessageOptions.DontRequireReceiver);
		}

		BBBigImage bigImage = bigImageObj.GetComponent<BBBigImage>();
		bigImage.showTexture(imageToBigify.renderer.material.mainTexture, inlineImage.finalWidth, inlineImage.finalHeight);
	}

	void handleGalleryItem(BBGalleryItem galleryItem) {
		GameObject.Find("bigImage").GetComponent<BBBigImage>().showImageWithName(galleryItem.imageName);
	}
}
