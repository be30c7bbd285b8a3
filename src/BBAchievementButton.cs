/*
 * Shows one achievement slot. Start sizes the sprite by the controller's scale factor.
 * updateDisplay looks the achievement up by achievementID and puts its short name in the label.
 * Once the controller reports the achievement gained, it swaps in the wall image sprite and can
 * hide the label. An empty ID hides the sprite and blanks the label. A click opens the popup for
 * the ID and posts BBPlayBoxCheck, which BBSoundFX plays as a button click.
 */
using UnityEngine;

public class BBAchievementButton : MonoBehaviour {
	
	public UISprite mySprite = null;
	public UILabel myLabel = null;
	public string achievementID = string.Empty;
	public bool turnOffTextWhenAchieved = true;
	
	void Start()
	{
		mySprite.MakePixelPerfect();
		mySprite.gameObject.transform.localScale *= BBAchievementController.instance.achievementSpriteScaleFactor;
	}
	
	void OnDrawGizmos()
	{
	}
	
	public void updateDisplay()
	{
		if (achievementID.Length < 1) {
			mySprite.gameObject.SetActive(false);
			if (myLabel != null) {
				myLabel.text = string.Empty;
			}
			return;
		}
		
		
		
		
		BBAchievement achievement = BBAchievementController.instance.achievementWithGameID(achievementID);
		if (achievement == null) {
			Debug.Log("CANNOT FIND ACHIEVEMENT: " + achievementID);
			return;
		}
		if (myLabel != null) {
			myLabel.text = achievement.shortName();
		}
		
		
		// When the achievement is not gained, nothing here changes the sprite, so it keeps
		// whatever active state it already had.
		if (BBAchievementController.instance.hasGainedAchievement(achievementID)) {
			mySprite.gameObject.SetActive(true);
			// The wall image is stored as a file name, so removing ".png" gives the sprite name,
			// for example "medal.png" becomes "medal".
			mySprite.spriteName = achievement.wallImage.Replace(".png",string.Empty);
			mySprite.MakePixelPerfect();
			// MakePixelPerfect resets the scale to the new sprite's native size, so the factor
			// must be applied again after it, as in Start.
			mySprite.gameObject.transform.localScale *= BBAchievementController.instance.achievementSpriteScaleFactor;
			if (turnOffTextWhenAchieved && myLabel != null) {
				myLabel.gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void OnClick()
	{
		BBAchievementPopup.popupWithAchievement(achievementID);
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
	}
	
	public void scaleSprite(float scaleFactor)
	{
		mySprite.MakePixelPerfect();
		mySprite.gameObject.transform.localScale *= scaleFactor;
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box == null) { return;}

		// The collider takes the sprite's scaled size, so the click area follows the sprite after
		// each rescale.
		box.size = mySprite.gameObject.transform.localScale;
		
	}
}
