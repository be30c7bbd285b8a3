/*
 * Cover thumbnail unlocked by one achievement. Start swaps in the French big texture when the
 * stored language is "fr", and late load then runs updateDisplay. Once the achievement is gained,
 * updateDisplay shows the scaled thumbnail and sets didAchieve. Before that, a click shows the
 * achievement popup; after it, the big texture appears on "bigImage" at the forced size with the
 * backdrop color.
 */
using UnityEngine;

public class BBGalleryCoverButton : MonoBehaviour {
	
	public UISprite mySprite;

	public Texture forceBigTexture;	
	public Texture forceBigTexture_fr;	
	
	public string achievementID = "111MckennaMasterpiece";
	
	public string thumbImageName = "altCoverThumb~ipad";
	
	public bool didAchieve;
	
	public Color backdropColor = Color.black;
	
	
	public float forceWidth = 640f;
	public float forceHeight = 960f;
	public void Start() {
		string bookLang =   PlayerPrefs.GetString("au.com.privivel.language","en");
		if(bookLang == "fr"){
			forceBigTexture = forceBigTexture_fr;
		}
		
		BBNotificationServer.instance.registerForLateLoad( gameObject );
		
	}
	
	public void lateLoad() {
		updateDisplay();
	}
	
	public float spriteSizeFactor = 0.55f;
	public void updateDisplay() {

		
		// An empty ID leaves the sprite and didAchieve untouched.
		if( achievementID.Length < 1 )
			return;
		
		if( BBAchievementController.instance.hasGainedAchievement( achievementID ) == true ) {
			
			if( mySprite == null )
				return;
			
			mySprite.gameObject.SetActive( true );
			
			mySprite.spriteName = thumbImageName;
			mySprite.MakePixelPerfect();
			
			// For example, a pixel-perfect scale of 200 becomes 110 with the default factor of
			// 0.55.
			mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * spriteSizeFactor;
			
			didAchieve = true;
		}
	}
	
	public void OnClick() {
		
		if( didAchieve == false ) {
			
			BBAchievementPopup.popupWithAchievement( achievementID );
			return;
		}
		
		if( forceBigTexture != null ) {
			GameObject bigImageObject = GameObject.Find( "bigImage" );
			BBBigImage bigImageScript = bigImageObject.GetComponent<BBBigImage>();
			
			bigImageScript.setFlagColor( backdropColor );
			bigImageScript.showTexture( forceBigTexture , forceWidth , forceHeight );
			return;
		}
		
		GameObject bigImageObject2 = GameObject.Find( "bigImage" );
		BBBigImage bigImageScript2 = bigImageObject2.GetComponent<BBBigImage>();
		
		bigImageScript2.setFlagColor( backdropColor );
		bigImageScript2.showTexture( forceBigTexture , forceWidth , forceHeight );
	}
	
}
