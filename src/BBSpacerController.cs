/*
 * Keeps a pool of spacer objects that a layout places between content, giving each one a texture
 * from a cycling list. clearSpacers hides the pool and rewinds the pool index before a section is
 * laid out; showTextureAtPoint then reuses or creates spacers in order. The texture index is
 * remembered per section, so laying out the same section again repeats its textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBSpacerController : MonoBehaviour {
	
	public float spacerSizeX = 400;
	public float spacerSizeY = 156;
	
	private List<GameObject> spacers = new List<GameObject>();
	
	public GameObject spacerPrefab;
	public Texture2D[] spacerTextures;
	public Texture2D[] altSpacerTextures;
	
	private int textureIndex;
	private int startingTextureIndex;
	private int spacerIndex;
	private int sectionID;
	
	// keep track of the singleton instance 
	private static BBSpacerController sharedInstance = null;
	
	public static BBSpacerController instance {
        get {
            if (sharedInstance == null) {
                // Found once by a scene search and then cached; when none is present the getter
                // logs a message and returns null.
                sharedInstance = (BBSpacerController)FindObjectOfType(typeof(BBSpacerController));
               
                if (sharedInstance == null) {
                    Debug.Log("Could not locate a BBSpacerController object. You have to have exactly one BBSpacerController in the scene.");
					return null;
                }
            }
            return sharedInstance;
        }
    }
	
	public void clearSpacers( int newSection ){
		
		if( newSection != sectionID ){
			// Example: entering section 4 with textureIndex 7 stores 7; a later clearSpacers(4)
			// sets it back to 7, so the same textures come out again.
			startingTextureIndex = textureIndex;
		} else {
			textureIndex = startingTextureIndex;
		}
		
		sectionID = newSection;
		
		foreach( GameObject spacer in spacers ){
			spacer.SetActive(false);
		}
		
		spacerIndex = 0;
	}
	
	public void showTextureAtPoint(Vector3 position, GameObject parent){
		
		if( spacerTextures.Length == 0 ){
			return;
		}
		
		GameObject spacer = nextSpacer();
		
		Vector3 scale = new Vector3( spacerSizeX, spacerSizeY, 1 );
		
		spacer.SetActive(true);
		spacer.transform.parent = parent.transform;
		spacer.renderer.material.mainTexture = randomTexture();
		spacer.transform.localPosition = position;
		// The size fields used here may have just been refreshed from config inside nextSpacer.
		spacer.transform.localScale = scale *  BBOrientationController.instance.aspectScale;
	}
	
	public Texture2D randomTexture(){

		// Steps through the list in order rather than at random; the index moves before use, so
		// from 2 with three textures it wraps to 0.
		textureIndex ++;
		if( textureIndex >= spacerTextures.Length ){
			textureIndex = 0;
		}
		if( PlayerPrefs.GetInt("BBSkinMode", 0) == 0 ){
			return spacerTextures[textureIndex];
		}
		
		// The alternate list uses the same counter, so it needs at least as many textures as
		// spacerTextures.
		return altSpacerTextures[textureIndex];
	}
	
	public GameObject nextSpacer(){
		
		if( spacerIndex >= spacers.Count ){
		
			if( BBConfigManager.instance.containsKey("spacerSizeX") ){
				spacerSizeX = BBConfigManager.instance.floatForKey("spacerSizeX");
			}
			
			if( BBConfigManager.instance.containsKey("spacerSizeY") ){
				spacerSizeY = BBConfigManager.instance.floatForKey("spacerSizeY");
			}
			
			GameObject newSpacer = (GameObject)Instantiate( spacerPrefab );
			
			newSpacer.transform.parent = transform;
			
			Vector3 theScale = newSpacer.transform.localScale;
			theScale.x = spacerSizeX;
			theScale.y = spacerSizeY;
			
			newSpacer.transform.localScale = theScale;
			
			spacers.Add( newSpacer );
			
			spacerIndex ++;
			return newSpacer;
		}
		
		return spacers[ spacerIndex ++];
	}
}
