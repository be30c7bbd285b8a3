using UnityEngine;

/// <summary>
/// Fades a set of widgets in after a delay on start, and fades them out while starting sprite
/// animations.
/// </summary>
public class BBMenuAnimationControl : MonoBehaviour {
	
	public BBUISpriteAnimation[] animations;
	public UIWidget[] widgetsToFade;
	public float fadeTime = 0.5f;
	public bool fadeOnStart = true;
	public float fadeOnStartDelay = 0.2f;
	
	// Use this for initialization
	void Start () {
		
		// Alpha is zeroed at once so the widgets don't show at full opacity during the delay.
		if( fadeOnStart ){
			
			foreach( UIWidget theWidget in widgetsToFade ){
				Color col = theWidget.color;
				col.a = 0;
				theWidget.color = col;
			}
			
			Invoke("fadeIn", fadeOnStartDelay );
		}
	}
	
	public void fadeIn(){
		
		BBAnimationHelper.lerpMe( this, fadeTime, delegate(float lerpValue) {
			// Do this on every frame for a time defined by duration:

			float myAlpha = Mathf.Lerp( 0, 1, lerpValue );

			foreach( UIWidget theWidget in widgetsToFade ){
				Color col = theWidget.color;
				col.a = myAlpha;
				theWidget.color = col;
			}
			
		});
	}
	
	/// <summary>
	/// Reverse of fadeIn: starts the animations, then fades alpha from 1 down to 0.
	/// </summary>
	void doLoadingAnimation(){
		
		foreach( BBUISpriteAnimation anim in animations ){
			anim.startAnimation();
		}
		
		BBAnimationHelper.lerpMe( this, fadeTime, delegate(float lerpValue) {
			// Do this on every frame for a time defined by duration:
			
			float myAlpha = Mathf.Lerp( 1, 0, lerpValue );
			
			foreach( UIWidget theWidget in widgetsToFade ){
				Color col = theWidget.color;
				col.a = myAlpha;
				theWidget.color = col;
			}
			
		});
	}
}
