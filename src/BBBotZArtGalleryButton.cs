/*
 * Gallery thumbnail tied to one achievement. updateDisplay hides its sprites when no ID is set.
 * Once the achievement is gained it shows them, sets the sprite to the wall image with its suffix
 * swapped, and stores the image name that OnClick sends to the "bigImage" object. isColor chooses
 * between the named images and their "_col"-stripped variants, and between a black and a white
 * backdrop. shiftNow is an editor toggle: the next gizmo draw clears it and shifts the button
 * once.
 */
using UnityEngine;

public class BBBotZArtGalleryButton : MonoBehaviour {
	
	public string imageName;
	
	public bool shiftNow;
	
	void OnDrawGizmos() {
		if( shiftNow  == false )
			return;
		shiftNow = false;
		
		shiftOver( 2 );
	}
	
	public  void shiftOver( int amount ) {
		
		Vector3 thePosition = transform.localPosition;
		// Objects whose name contains "retro" move left in local x and all others move right, by
		// the given amount.
		if(  name.Contains("retro") == true )
		{
			thePosition.x -= amount;
		}
		else{
			thePosition.x += amount;
		}
		
		transform.localPosition = thePosition;
	}
	
	public UISprite mySprite;
	
	public string achievementID = string.Empty;
	
	public  void updateDisplay() {
		
		if( achievementID.Length < 1 ) {
			mySprite.gameObject.SetActive(false);

			foreach( UISprite eachSprite in extraSprites ) {
				
				eachSprite.gameObject.SetActive(false);
			}
			
			return;
		}
		
	
		BBAchievement theAchievement = BBAchievementController.instance.achievementWithGameID( achievementID );
		
		// An unknown ID logs and leaves the sprites and imageName as they were.
		if( theAchievement == null ) {
			Debug.Log( "CANNOT FIND ACHIEVEMENT FOR ID " + achievementID );
			return;
		}
		
		if( isColor == true && label != null )
			label.text = theAchievement.description.Split( ":"[ 0 ] )[ 0 ];
		
		// When the achievement is not gained, nothing here changes, so the sprites keep their
		// current active state and imageName keeps any earlier value.
		if( BBAchievementController.instance.hasGainedAchievement( achievementID ) == true ) {
			mySprite.gameObject.SetActive(true);
			foreach( UISprite eachSprite in extraSprites ) {

				eachSprite.gameObject.SetActive(true);
			}
			
			if( theAchievement.wallImage == null  )
			{
				Debug.Log("ACHEIVEMENT HAS NO WALL IMAGE: " + achievementID );
			}
			
			Debug.Log("WALLIMAGE: " + theAchievement.wallImage  );
			
			// A null wall image becomes empty. For example, "cat_col_thumb" becomes "cat_col.png",
			// and the non-color path strips it further to "cat.png".
			string wallImageWithExtension = ( theAchievement.wallImage ?? string.Empty ).Replace( wallImageSuffix , extensionToAdd );

			imageName = theAchievement.imageRequired;
			
			if( isColor == false ) {
				wallImageWithExtension = wallImageWithExtension.Replace( "_col" , string.Empty );
				imageName = imageName.Replace( "_col" , string.Empty );
			}
			
	
			// The scale is saved before MakePixelPerfect and restored after it, so the size set in
			// the scene survives the sprite change.
			Vector3 theScale = mySprite.gameObject.transform.localScale;
			
			Debug.Log("WALLIMAGE: " + wallImageWithExtension  );

			mySprite.spriteName = wallImageWithExtension;
			
			mySprite.MakePixelPerfect();
			mySprite.gameObject.transform.localScale = theScale;
			
		}
		
	}
	

	
	/// <summary>
	/// Clicks do nothing until updateDisplay has stored an image name, which happens only for a
	/// gained achievement.
	/// </summary>
	public void OnClick() {
		if( imageName == null )
			return;
		
		if( imageName.Length < 1 )
			return;

		GameObject bigImageManager = GameObject.Find( "bigImage" );
		
			if( isColor == true )
		bigImageManager.SendMessage( "setFlagColor" , Color.black , SendMessageOptions.DontRequireReceiver );
			else
				bigImageManager.SendMessage( "setFlagColor" , Color.white , SendMessageOptions.DontRequireReceiver );
		
		BBBigImage bigImage = bigImageManager.GetComponent<BBBigImage>();
		
		// The size is set on BBBigImage before the show message, so the image is laid out at
		// imageWidth by imageHeight.
		bigImage.defaultImageWidth = imageWidth;
		bigImage.defaultImageHeight = imageHeight;
		
		bigImageManager.SendMessage( "showImageWithName" , imageName , SendMessageOptions.DontRequireReceiver );
		
	
		BBNotificationServer.instance.postNotification( "BBPlayBoxCheck" );
	}
	

	public UISprite[] extraSprites;

	public UILabel label;
	
	public bool isColor = true;
	
	public string wallImageSuffix = "_thumb";
	public string extensionToAdd = ".png";
	
	public float imageWidth = 768f;
	public float imageHeight = 1024f;

	/// <summary>
	/// Each extra sprite is scaled from mySprite's scale as it stands at that moment, before
	/// mySprite itself is made pixel perfect and scaled. The box collider, if there is one, takes
	/// mySprite's final scale as its size.
	/// </summary>
	public void scaleSprite( float scaleFactor )	{
		foreach( UISprite eachSprite in extraSprites ) {
			
			eachSprite.MakePixelPerfect();
			eachSprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * scaleFactor;
		}
		
		mySprite.MakePixelPerfect();
		mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * scaleFactor;
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		
		if( bc == null )
			return;
		
		bc.size = mySprite.gameObject.transform.localScale;
	}
}
