/*
 * Shows one image full screen over a backdrop object and hides both again on close. The image is
 * either a texture already on screen or a full-resolution image loaded by name. Each show path
 * sets the canvas's local scale as the image's size in pixels, either through the orientation
 * controller's fit or by scaling to the screen's width or height, and then activates the backdrop
 * and the canvas. Start closes the view, so it begins hidden.
 */
using UnityEngine;

public class BBBigImage : MonoBehaviour {
	public GameObject blackFlag;
	public GameObject imageCanvas;
	/// <summary>
	/// Fallback size in pixels for images shown by name, since no size is passed in for them.
	/// </summary>
	public float defaultImageWidth = 768f;
	public float defaultImageHeight = 1024f;

	private void Start() {
		doCloseImage();
	}

	public void setFlagColor(Color theColor) {
		blackFlag.renderer.material.color = theColor;
	}
	
	public void formatPortrait(GameObject originalImage) {
		float screenWidth = Screen.width;
		// Example: a 768-pixel-wide screen and an original x scale of 384 give a ratio of 2, so
		// both axes of the original scale double and the aspect ratio is kept.
		float ratio = screenWidth / originalImage.transform.localScale.x;
		imageCanvas.transform.localScale = originalImage.transform.localScale * ratio;
	}

	public void formatLandscape(GameObject originalImage) {
		float screenHeight = Screen.height;
		float ratio = screenHeight / originalImage.transform.localScale.y;
		imageCanvas.transform.localScale = originalImage.transform.localScale * ratio;
	}

	public void showTexture(Texture texture, float useWidth, float useHeight) {
		Debug.Log("Show Texture Big " + useWidth + "," + useHeight);

		var newDimensions = new Rect(0, 0, useWidth, useHeight);
		newDimensions = BBOrientationController.fitToScreen(newDimensions);
		Debug.Log ("Show Texture Big " + newDimensions);			

		imageCanvas.transform.localScale = new Vector3(newDimensions.width, newDimensions.height, 1f);
		imageCanvas.renderer.material.mainTexture = texture;

		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}

	public void showImage(string imageName, float aspectRatio) {
		Debug.Log("Show Image Big " + aspectRatio);			
		// The loader puts the texture into the canvas material, and the size below comes only from
		// aspectRatio.
		BBResourceLoader.findFullRezImage(this, imageName, imageCanvas.renderer.material, 0f);
				
		if (Screen.height > Screen.width) {
			float useWidth = Screen.width;
			// Portrait fills the width, so at 768 wide with an aspect ratio of 0.75 the canvas is
			// 768 by 1024. Landscape fills the height and multiplies it by the ratio.
			imageCanvas.transform.localScale = new Vector3(useWidth, useWidth/aspectRatio, 1f);			
		} else {
			float useHeight = Screen.height;
			imageCanvas.transform.localScale = new Vector3(useHeight * aspectRatio, useHeight, 1f);
		}

		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);

	}

	public void resizeTexture() {
		// Reads the current scale back as a width and height and refits it to the screen.
		Rect newDimensions = new Rect(0, 0, imageCanvas.transform.localScale.x, imageCanvas.transform.localScale.y);
		newDimensions = BBOrientationController.fitToScreen(newDimensions);
		imageCanvas.transform.localScale = new Vector3(newDimensions.width, newDimensions.height, 1f);
	}

	public void showImageWithName(string imageName) {
		BBResourceLoader.findFullRezImage(this, imageName, imageCanvas.renderer.material, 0f);
		var newDimensions = new Rect(0, 0, defaultImageWidth, defaultImageHeight);
		newDimensions = BBOrientationController.fitToScreen(newDimensions);
		imageCanvas.transform.localScale = new Vector3(newDimensions.width, newDimensions.height, 1f);
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}

	public void formatPortrait() {
		// Screen.width is an int but defaultImageWidth is a float, so this divides in floating
		// point: 1536 / 768 gives 2 and a height of 2048.
		float scalingWidthRatio = Screen.width / defaultImageWidth;
		float newHeight = defaultImageHeight * scalingWidthRatio;
		imageCanvas.transform.localScale = new Vector3(Screen.width, newHeight, 1f);
	}
	
	public void formatLandscape() {
		float scalingHeightRatio = Screen.height / defaultImageHeight;
		float newWidth = defaultImageWidth * scalingHeightRatio;
		imageCanvas.transform.localScale = new Vector3(newWidth, Screen.height, 1f);
	}

	public void doCloseImage() {
		blackFlag.SetActive(false);
		imageCanvas.SetActive(false);
		// Unloading unused assets and forcing a collection lets the full-resolution texture be
		// freed once nothing refers to it.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
