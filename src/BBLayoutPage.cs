using UnityEngine;

/// <summary>
/// One page of the laid-out section: a child of the master layout holding that page's widgets.
/// </summary>
public class BBLayoutPage : MonoBehaviour
{
	/// <summary>
	/// A shown page loads its inline images again, since hiding a page stops the loads it started.
	/// </summary>
	public void setVisible(bool visible)
	{
		gameObject.SetActive(visible);
		if (visible)
		{
			BroadcastMessage("loadTexture", SendMessageOptions.DontRequireReceiver);
		}
	}
}
