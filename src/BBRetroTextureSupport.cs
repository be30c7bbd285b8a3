/*
 * Switches between a normal skin and a retro skin based on the BBSkinMode preference, where 0
 * means normal and any other value means retro. Each skin sets the materials' main textures and
 * shows one object group while hiding the other. Start applies the current mode and listens for
 * the skin-change notification.
 */
using UnityEngine;

/// <summary>
/// Pairs a material with the texture it uses in each skin.
/// </summary>
[System.Serializable]
public class BBRetroMaterialSet {
	public Material materialToChange;
	public Texture retroTexture;
	public Texture normalTexture;
}

public class BBRetroTextureSupport : MonoBehaviour {
	
	public BBRetroMaterialSet[] materialsToChange;
	public GameObject[] retroObjects;
	public GameObject[] normalObjects;
	public bool notifyOnChange = true;
	// Use this for initialization
	void Start () {
		
		BBNotificationServer.instance.addObserver(gameObject, "BBSkinDidChange");
		BBSkinDidChange();
		
	}
	
	public void test(){
		
		int skinMode = PlayerPrefs.GetInt("BBSkinMode", 0);
		
		if( skinMode == 0 ){
			skinMode = 1;
		} else {
			skinMode = 0;
		}
		
		PlayerPrefs.SetInt("BBSkinMode", skinMode);
		BBSkinDidChange();
		
		// Invokes itself again, so once called the skin flips every 2.5 seconds without end.
		Invoke( "test", 2.5f );
		
	}
	
	public void BBSkinDidChange(){
		
		if( PlayerPrefs.GetInt("BBSkinMode", 0) == 0 ){
			setNormalSkin();
		} else {
			setRetroSkin();
		}
		
		if( notifyOnChange ){
			// Requires a BBMasterLayout in the scene whenever notifyOnChange is set.
			BBMasterLayout layout = (BBMasterLayout)FindObjectOfType(typeof(BBMasterLayout));
			layout.imageManager.clearCache();
			layout.setSectionNeedsReflow();
		}
		
	}
	
	public void setNormalSkin(){
		
		foreach( BBRetroMaterialSet materialSet in materialsToChange ){
			materialSet.materialToChange.mainTexture = materialSet.normalTexture;
		}
		
		adjustAllActive( retroObjects, false );
		
		adjustAllActive( normalObjects, true );
		
	}
	
	public void setRetroSkin(){
		foreach( BBRetroMaterialSet materialSet in materialsToChange ){
			materialSet.materialToChange.mainTexture = materialSet.retroTexture;
		}
		
		adjustAllActive( normalObjects, false );
		
		adjustAllActive( retroObjects, true );
		
	}
	
	public void adjustAllActive( GameObject[] list, bool active ){
		foreach( GameObject objectToAdjust in list ){
			objectToAdjust.SetActive(active);
		}
	}
	
}
