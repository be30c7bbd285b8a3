/*
 * Extension helpers for Unity transforms and game objects. They set one local position axis while
 * keeping the other two, put an object and all its descendants on one layer, and switch children
 * active or inactive. Vector3 is a struct, so each setter builds a whole new vector and assigns
 * it.
 */
using UnityEngine;

public static class TransformExtensions {

	public static void setLocalPositionX (this Transform self, float newValue) {
		self.localPosition = new Vector3(newValue, self.localPosition.y, self.localPosition.z);
	}

	public static void setLocalPositionY (this Transform self, float newValue) {
		self.localPosition = new Vector3(self.localPosition.x, newValue, self.localPosition.z);
	}

	public static void setLocalPositionZ (this Transform self, float newValue) {
		self.localPosition = new Vector3(self.localPosition.x, self.localPosition.y, newValue);
	}

	public static void moveToLayerRecursively( this Transform self, int layer ) {
		// Unlike the activity helpers, this changes the object itself as well as its descendants.
		self.gameObject.layer = layer;

		// Recursion goes depth-first through every descendant.
		foreach( Transform child in self )
			child.moveToLayerRecursively( layer );
	}

	/// <summary>
	/// Activates or deactivates the direct children, not the object itself.
	/// </summary>
	public static void setChildrenActive( this GameObject self, bool active ) {
		foreach( Transform child in self.transform )
			child.gameObject.SetActive( active );
	}

	/// <summary>
	/// Activates or deactivates every descendant, not the object itself.
	/// </summary>
	public static void setChildrenActiveRecursively( this GameObject self, bool active ) {
		foreach( Transform child in self.transform ) {
			child.gameObject.SetActive( active );
			// Recursion goes on after a child is deactivated, so deeper descendants are still set
			// to the same value.
			child.gameObject.setChildrenActiveRecursively( active );
		}
	}

}
