/*
 * Opens a URL on click or through delayOpen. It uses the url that was set, or, if that is empty,
 * one read from configuration under urlKey.
 */
using UnityEngine;

public class BBLoadExternalURLAction : MonoBehaviour {

	public string url;
	public string urlKey;
	public bool checkForPlatform = false;

	public void setExternalURL(string newUrl){
		url = newUrl;
	}

	void OnClick () {

		// The looked-up value is stored back in url, so later opens reuse it without another
		// lookup.
		if(url == null || url.Length == 0){
			//load Config key
			if(checkForPlatform){
				// The platform key is appended after a space, so urlKey "store" becomes "store
				// <platform key>".
				url = BBConfigManager.instance.stringForKey(urlKey+" "+BBConfigManager.platformConfigKey());
			}else{
				url = BBConfigManager.instance.stringForKey(urlKey);
			}  
		}
		
		
		Debug.Log("this: "+url);
		//open it...
		Application.OpenURL(url);
	}
	
	public void delayOpen(){
		if(url == null || url.Length == 0){
			//load Config key
			if(checkForPlatform){
				url = BBConfigManager.instance.stringForKey(urlKey+" "+BBConfigManager.platformConfigKey());
			}else{
				url = BBConfigManager.instance.stringForKey(urlKey);
			}  
		}
		
		
		Debug.Log("this: "+url);
		//open it...
		Application.OpenURL(url);
	}
	
}
