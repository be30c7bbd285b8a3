/*
 * Picks fonts for text from a selected font set whose index is restored from and saved to
 * PlayerPrefs. The regular, bold and italic getters read from fontSets, or from fontSetsLOW when
 * the orientation controller reports low resolution. Other code reaches the controller through the
 * cached scene instance, and the static helpers put the label or handwritten font onto a TextMesh.
 */
using UnityEngine;

public class BBFontController : MonoBehaviour {
    
    private static BBFontController sharedInstance = null;
	public int currentFontSetIndex;
	public float currentFontSize;
    public BBFontSet[] fontSets;
    public BBFontSet[] fontSetsLOW;

	public Font labelFont;
	public Font handwrittenFont;

    public bool dynamicFonts = true;

    public static float staticFontCharacterSize = 0.5f;
 
    // Singleton
	public static BBFontController instance { get {
        if( sharedInstance == null ) {
            sharedInstance = (BBFontController)FindObjectOfType( typeof( BBFontController ) );	
            if( sharedInstance == null ) {
                Debug.Log( "Could not locate a BBFontController object. You have to have exactly one BBFontController in the scene." );
                return null;
            }
        }
		return sharedInstance;
        }
    }

    void Start() {
		// A stored choice overrides the index set in the inspector; without the key the inspector
		// value stays.
		if( PlayerPrefs.HasKey("BBFontSetIndex") ) {
			currentFontSetIndex = PlayerPrefs.GetInt("BBFontSetIndex",0);
		}
	}
	

    /// <summary>
    /// Moves the selection by increment and wraps: with three sets, index 2 plus 1 gives 0 and
    /// index 0 minus 1 gives 2. A step past the end resets to 0 rather than taking the remainder,
    /// so index 1 plus 5 with three sets also gives 0. The result is persisted for Start to
    /// restore.
    /// </summary>
    public void incrementFontSetIndex(int increment)
    {
        currentFontSetIndex += increment;
        if (currentFontSetIndex >= fontSets.Length)
        {
            currentFontSetIndex = 0;
        }
        if (currentFontSetIndex < 0)
        {
            currentFontSetIndex = fontSets.Length - 1;
        }
        PlayerPrefs.SetInt("BBFontSetIndex", currentFontSetIndex);
    }

    public void updateDynamicFlag() {
        if( BBOrientationController.instance.resolutionMode == ResolutionMode.LOW_RESOLUTION ) {
            dynamicFonts = false;
        } else {
            dynamicFonts = true;
        }
    }

    public Font regularTextFont()
	{
        // In low-resolution mode the set at the same index in fontSetsLOW is returned before the
        // clamp below runs.
        if( BBOrientationController.instance.resolutionMode == ResolutionMode.LOW_RESOLUTION ) {
            return fontSetsLOW[currentFontSetIndex].regular;
        } 
        // An index past the end, such as a stored value larger than the array allows, is clamped
        // to the last set and written back to currentFontSetIndex.
        if (currentFontSetIndex > (fontSets.Length - 1))
        {
            currentFontSetIndex = fontSets.Length - 1;
        }
        return fontSets[currentFontSetIndex].regular;
	}

    public Font boldTextFont()
    {
        if( BBOrientationController.instance.resolutionMode == ResolutionMode.LOW_RESOLUTION ) {
            return fontSetsLOW[currentFontSetIndex].bold;
        }
        if (currentFontSetIndex > (fontSets.Length - 1))
        {
            currentFontSetIndex = fontSets.Length - 1;
        }
        return fontSets[currentFontSetIndex].bold;
    }

    public Font italicTextFont()
    {
        if( BBOrientationController.instance.resolutionMode == ResolutionMode.LOW_RESOLUTION ) {
            return fontSetsLOW[currentFontSetIndex].italic;
        }
        if (currentFontSetIndex > (fontSets.Length - 1))
        {
            currentFontSetIndex = fontSets.Length - 1;
        }
        return fontSets[currentFontSetIndex].italic;
    }


    public string keyForTextFont()
    {
        if (currentFontSetIndex > (fontSets.Length - 1))
        {
            currentFontSetIndex = fontSets.Length - 1;
        }
        return fontSets[currentFontSetIndex].fontKey;
    }




	
	public static void setLabelFont(TextMesh theMesh) {
		Font theFont = BBFontController.instance.labelFont;
		theMesh.font = theFont;
		// The renderer's material is replaced with the font's material as well, because a TextMesh
		// draws through its renderer's material.
		theMesh.renderer.material = theFont.material;
	}
	
	public static void setHandwrittenFont(TextMesh theMesh) {
		Font theFont = BBFontController.instance.handwrittenFont;
		theMesh.font = theFont;
		theMesh.renderer.material = theFont.material;
	}

}
