/*
 * Loads a named image into a renderer, then sizes the renderer and its box collider to fit the
 * orientation limits and the screen width. loadTexture picks the name first, stripping "_col" in
 * skin mode 1, then requests the image, computes the size, applies it, unloads unused assets, and
 * finally decides whether tapping to zoom is enabled.
 */
using UnityEngine;
using System;

public class BBInlineImage : MonoBehaviour {
	public string resourceDirectory = string.Empty;
	
	public Vector2 listedImageSize;
	
	public float finalWidth;
	public float finalHeight;
	
	
	public bool showAtStart;
	
	public string fullRezImageName;
	
	public string imageName = string.Empty;
	
	
	public Renderer imageRenderer;
	
	public float maxWidth = 300f;
	public float maxHeight = 500f;
	
	public string placeholderName = "placeholder";
	
	
	void Start() {
		
		
		if( showAtStart == true )
			loadTexture();
	}
	
	public void clearImage() {
	}
	
	public void checkBigifyStatus() {
		
		if( BBConfigManager.instance.boolForKey( "allow image zooming" ) == false ) {
			GetComponent<BoxCollider>().enabled = false;
			return;
		}
		
		string exceptionList = BBConfigManager.instance.stringForKey( "image zoom exception list" );
		
		if( exceptionList != null ) {
			// Names are compared exactly after splitting on ','; no spaces are trimmed.
			foreach( string eachName in exceptionList.Split( ","[ 0 ] ) ) {
				
				if( eachName == imageName ) {
					GetComponent<BoxCollider>().enabled = false;
					return;
				}
			}
		}
		
		GetComponent<BoxCollider>().enabled = true;
	}
	public void loadTexture() {
		string imageNameToLoad = imageName;
		
		if( PlayerPrefs.GetInt( "BBSkinMode" , 0 ) == 1 )
			imageNameToLoad = imageName.Replace( "_col" , string.Empty );
		
		
		fullRezImageName = imageNameToLoad;
		
		
		BBResourceLoader.findFullRezImage( this , imageNameToLoad , imageRenderer.material , 0.2f );
		
		setSize();
		
		imageRenderer.gameObject.transform.localScale = new Vector3( finalWidth , finalHeight , 1f );
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		
		if( bc != null )
			bc.size = new Vector3( finalWidth , finalHeight , 1f );
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		checkBigifyStatus();
	}
	
	
	void setSize() {
		maxHeight = BBOrientationController.instance.maxInlineImageHeight;
		maxWidth = BBOrientationController.instance.maxInlineImageWidth;
		
		finalWidth = listedImageSize.x;
		finalHeight = listedImageSize.y;
		
		
		// An image under both limits keeps its listed size.
		if( finalWidth < maxWidth && finalHeight < maxHeight )
			return;
		
		
		
		// The longer side sets the factor. For example, 1000×800 with limits 600×500 uses 600/1000
		// = 0.6 and gives 600×480, and 400×1000 uses 500/1000 = 0.5 and gives 200×500.
		float percentage = maxHeight / finalHeight;
		
		if( finalWidth > finalHeight )
			percentage = maxWidth / finalWidth;
		
		finalWidth *= percentage;
		finalHeight *= percentage;
		
		
		// A second pass keeps the width within the screen, with the height scaled in proportion.
		if( finalWidth > BBGameScreen.Width() ) {
			percentage = BBGameScreen.Width() / finalWidth;
			
			finalWidth *= percentage;
			finalHeight *= percentage;
		}
		
		
	}
}
