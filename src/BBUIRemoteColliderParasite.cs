using UnityEngine;

/// <summary>
/// Resizes and shifts this BoxCollider so that touches through remoteCamera cover where the object
/// appears through renderingCamera.
/// </summary>
public class BBUIRemoteColliderParasite : MonoBehaviour {

	public Camera remoteCamera;
	
	public Camera renderingCamera;
	
	public float remoteZDepth = 1;
	
	private BoxCollider myCollider;
	
	private bool didWakeUp = false;
	
	public bool topLeftAnchor = true;

	private Vector2 originalSize;
	
	public bool isImage = false;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}

	public void lateLoad()
	{
		// Delayed so cameras and layout have settled after loading.
		Invoke("placeRemoteCollider",0.5f);
	}
	
	private void wakeUp()
	{
		myCollider = GetComponent<BoxCollider>();
		
		if(myCollider==null)
		{
			Debug.Log("cannot find collider!");
		}
		
		// A missing collider is only logged, so the next line then throws.
		originalSize = myCollider.size;
		
		if(!isImage)
		{
			// Page flips move the content, so the collider is re-placed after each flip animation.
			BBNotificationServer.instance.addObserver(this.gameObject,"BBFlipForward");
			BBNotificationServer.instance.addObserver(this.gameObject,"BBFlipBackward");
		}
		didWakeUp = true;
	}
	
	void BBFlipForward()
	{
		Invoke("placeRemoteCollider",0.3f);
	}

	void BBFlipBackward()
	{
		Invoke("placeRemoteCollider",0.3f);
	}
	
	private void parkRemoteCollider()
	{
		myCollider.center = Vector3.zero;
		myCollider.size = originalSize;
	}
	
	private void placeRemoteCollider()
	{
		if(renderingCamera==null)
		{
			renderingCamera = Camera.main;
		}
		
		if(remoteCamera==null)
		{
			remoteCamera = GameObject.FindGameObjectWithTag("UICamera").camera;
		}
		if(renderingCamera==null)
		{
			Debug.Log("renderingCamera is null in remote collider parasite " + Camera.main);	
		}
		
		if(!didWakeUp)
		{
			wakeUp();
		}
		
		Vector3 locationInRemoteSpace = transform.position;
		
		// Reset to the original centre and size so bounds are measured from the unmapped collider
		// each time.
		parkRemoteCollider();
	
		//we have collider points, already in world space
		Vector3 mappedMin = myCollider.bounds.min;
		Vector3 mappedMax = myCollider.bounds.max;
	
		Vector3 sMinPos = renderingCamera.WorldToScreenPoint(mappedMin);
		Vector3 sMaxPos = renderingCamera.WorldToScreenPoint(mappedMax);
		Vector3 sCenterPos = renderingCamera.WorldToScreenPoint(locationInRemoteSpace);
		
		// Each point goes world to screen through one camera, then screen back to world through
		// the other.
		mappedMin = remoteCamera.ScreenToWorldPoint(sMinPos);
		mappedMax = remoteCamera.ScreenToWorldPoint(sMaxPos);
		
		locationInRemoteSpace = remoteCamera.ScreenToWorldPoint(sCenterPos);
		
		Vector3 newSize = myCollider.size;
		
		//these values may be negative but they still will work
		//i think
		
		//load the user's widths in there
		newSize.x = mappedMax.x - mappedMin.x;
		newSize.y = mappedMax.y - mappedMin.y;
		
		// Zero depth leaves a flat hit area at remoteZDepth.
		newSize.z = 0;
		
		myCollider.size = newSize;
		
		// Collider center is local, so the mapped position is made relative to this transform.
		Vector3 position = locationInRemoteSpace - this.transform.position;
		position.z = remoteZDepth - this.transform.position.z;
		
		if(topLeftAnchor)
		{
			// With a top-left anchor the centre is offset half the size right and down.
			position.x += newSize.x/2;
			position.y -= newSize.y/2;
			
		}
		
		myCollider.center = position;
		
		//this fixes the issue of the remote camera not immediately
		// getting the right aspect ratio
		if(isImage)
		{
			// Images keep re-placing themselves every half second for the lifetime of the object.
			Invoke("placeRemoteCollider",0.5f);
		}
	}
}
