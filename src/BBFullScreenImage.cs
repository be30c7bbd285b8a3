/*
 * Shows one image over a black backdrop by loading it into the BBInlineImage and starting both
 * faders. doTouchUp runs the reverse fades and destroys the object one second later, which leaves
 * time for the fades to play.
 */
using UnityEngine;

public class BBFullScreenImage : MonoBehaviour {

	public string resourceDirectory = string.Empty;
	public string imageName = string.Empty;

	public BBFader blackBackdrop;
	public BBFader imageFader;
	public BBInlineImage image;

	public Camera popupCamera;

	public bool showOnStart;

	void Start () {
		if( showOnStart )
			showImage();
	}

	public void showImage() {
		image.resourceDirectory = resourceDirectory;
		image.imageName = imageName;
		image.loadTexture();

		blackBackdrop.startFade();
		imageFader.startFade();
	}

	void doTouchUp() {
		blackBackdrop.startFadeIn( false );
		imageFader.startFadeIn( false );

		Invoke( "delayedDestroy" , 1f );
	}

	void delayedDestroy() {
		Destroy( gameObject );
	}

}
