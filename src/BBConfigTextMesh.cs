using UnityEngine;

public class BBConfigTextMesh : MonoBehaviour {
	
	public string configKey;
	
	TextMesh theMesh;
	
	public Color textColor;
	
	public float maxWidth;
	
	void Start() {
		theMesh = (TextMesh)GetComponent( typeof(TextMesh) );
		
		
		
		theMesh.text = BBConfigManager.instance.stringForKey( configKey );
		
		theMesh.font.material.color = textColor;
		
		
		Vector3 scale = transform.localScale;
		// The scale shrinks by 0.5 per step until the text fits maxWidth, and stops at its last
		// positive step.
		while( renderer.bounds.size.x > maxWidth && scale.x > 0.5f ) {
			scale.x -= 0.5f;
			scale.y -= 0.5f;
			scale.z -= 0.5f;
			
			transform.localScale = scale;
		}
		
		BBFontController.setLabelFont( theMesh );

		if(BBNotificationServer.instance != null) {
			BBNotificationServer.instance.addObserver( gameObject , "BBConfigDidUpdate" );
		}
	}
	
	public void BBConfigDidUpdate() {
		theMesh.text = BBConfigManager.instance.stringForKey( configKey );
	}
}
