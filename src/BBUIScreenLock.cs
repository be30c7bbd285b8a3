/*
 * Ties a UICheckbox to the screen orientation lock. After late load, it restores the checkbox from
 * the saved PlayerPrefs value: 1 means locked, and any other or missing value means unlocked. Only
 * after that do checkbox changes reach BBOrientationController.
 */
using UnityEngine;

public class BBUIScreenLock : MonoBehaviour {

	public bool isLocked;
	public bool didStart;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}

	public void lateLoad()
	{
		UICheckbox checkbox = this.gameObject.GetComponent<UICheckbox>();
		
		if(PlayerPrefs.GetInt("BBScreenOrientationIsLocked",0) == 1)
		{
			checkbox.isChecked = true;
		}
		else
		{
			checkbox.isChecked = false;
		}
		
		didStart = true;
	}
	
	void OnActivate () {
		
		if(!didStart)
		{
			return;
		}
		UICheckbox checkbox = this.gameObject.GetComponent<UICheckbox>();
		
		if(checkbox.isChecked )
		{
			BBOrientationController.instance.lockOrientation(true);
		}
		else
		{
			BBOrientationController.instance.lockOrientation(false);
		}
	}
}
