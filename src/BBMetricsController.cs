/*
 * Sends analytics events through the Flurry Android plugin. Start opens a session with the key
 * read from config and logs the device name, model and operating system as three separate events.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class BBMetricsController : MonoBehaviour {
	
	public string flurryKey = "flurry id";

	public static void logEvent( string eventName ){
		FlurryAndroid.logEvent( eventName, false );
	}
	
	/// <summary>
	/// Wraps the single value in a dictionary under the key "value", so every two-argument event
	/// carries one parameter with that name.
	/// </summary>
	public static void logEvent( string eventName, string eventValue ){
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters[ "value" ] = eventValue;
		FlurryAndroid.logEvent( eventName, parameters );
	}
	
	void debugEvent( string eventName, Dictionary<string, string> parameters ){
		foreach (var param in parameters.Keys)
		{
        	Debug.Log (param + " -> " + parameters[param]);
		}
	}
	
	// Use this for initialization
	void Start () {
		string flurryAPI = BBConfigManager.instance.stringForKey("flurry id android");
		FlurryAndroid.onStartSession( flurryAPI, false, false, false);

		logEvent( "Device_Name", SystemInfo.deviceName );
		logEvent( "Device_Model", SystemInfo.deviceModel );
		logEvent( "Device_OS", SystemInfo.operatingSystem );
		
	}
	
	void OnApplicationPause(bool pause) {
	}
	
	void OnApplicationQuit() {
	}
    
}
