using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's notification server: each notification is sent as a message of the same name to
/// every live observer of it. Registrations are kept across scene loads, though the server object
/// itself belongs to one scene. It also sends "lateLoad" once the scene has started and turns the
/// Escape key (Android's back button) into "BBEscButtonPressed".
/// </summary>
public class BBNotificationServer : MonoBehaviour {

	static BBNotificationServer sharedInstance;

	static Hashtable observers = new Hashtable();

	ArrayList lateLoaders = new ArrayList();
	bool didLateLoad;

	/// <summary>
	/// The scene's server; null when the scene has none.
	/// </summary>
	public static BBNotificationServer instance
	{
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
			}
			return sharedInstance;
		}
	}

	public void addObserver(GameObject observer, string notification)
	{
		ArrayList list = observers[notification] as ArrayList;
		if (list == null) {
			list = new ArrayList();
			observers[notification] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public void removeObserver(GameObject observer, string notification)
	{
		ArrayList list = observers[notification] as ArrayList;
		if (list != null) {
			list.Remove(observer);
		}
	}

	public void postNotification(string notification)
	{
		foreach (GameObject observer in liveObservers(notification)) {
			observer.SendMessage(notification, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void postNotification(string notification, object argument)
	{
		foreach (GameObject observer in liveObservers(notification)) {
			observer.SendMessage(notification, argument, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Drops destroyed observers and returns a copy, so handlers may add or remove observers.
	/// </summary>
	ArrayList liveObservers(string notification)
	{
		ArrayList list = observers[notification] as ArrayList;
		if (list == null) {
			return new ArrayList();
		}
		for (int i = list.Count - 1; i >= 0; i--) {
			if ((GameObject)list[i] == null) {
				list.RemoveAt(i);
			}
		}
		return new ArrayList(list);
	}

	/// <summary>
	/// The object gets "lateLoad" on the server's next Update, after every Start of the scene.
	/// </summary>
	public void registerForLateLoad(GameObject lateLoader)
	{
		lateLoaders.Add(lateLoader);
	}

	/// <summary>
	/// The first Update also posts "BBLateLoadHasCompleted", once the first late loads are done.
	/// </summary>
	void Update()
	{
		if (lateLoaders.Count > 0) {
			ArrayList pending = lateLoaders;
			lateLoaders = new ArrayList();
			foreach (GameObject lateLoader in pending) {
				if (lateLoader != null) {
					lateLoader.SendMessage("lateLoad", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		if (!didLateLoad) {
			didLateLoad = true;
			postNotification("BBLateLoadHasCompleted");
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			postNotification("BBEscButtonPressed");
		}
	}
}
