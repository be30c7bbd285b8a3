/*
 * Plays a list of sprite frames on a UISprite from a coroutine, swapping the sprite name and scale
 * at framesPerSecond. When playInReverseOnStart is set, Start plays the frames backwards once;
 * otherwise it plays them forwards if doAnimate is set. Both directions step the shared
 * currentFrameIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    /// <summary>
    /// One frame: the atlas sprite name and a multiplier applied to that sprite's pixel-perfect
    /// size.
    /// </summary>
    [System.Serializable] 
   public class BBUISpriteFrame
   {
       public string spriteName;
       public float spriteScale;
   }

public class BBUISpriteAnimation : MonoBehaviour {

	public bool loop;
	
	public UISprite mySprite;
	public bool playInReverseOnStart = true;

   public BBUISpriteFrame[] frames;
   
   private int currentFrameIndex;
   
   public bool doAnimate;
   
   /// <summary>
   /// The delay between frames is 1/framesPerSecond seconds; 12 gives about 0.083 s.
   /// </summary>
   public float framesPerSecond = 12;

	// Use this for initialization
	void Start () {
		
		if(playInReverseOnStart)
		{
			startAnimationReverse();
		}
		
		else if (doAnimate)
		{
			startAnimation();
		}
			
		
	}
	
 	IEnumerator animateReverse()
    {
        while(currentFrameIndex >= 0)
        {
            
            setFrame(currentFrameIndex);
            //Go to next frame
            currentFrameIndex--;

            //Wait for a frame
            yield return new WaitForSeconds(1/framesPerSecond);
        }
	}
	
	public void startAnimationReverse()
	{
		currentFrameIndex = frames.Length - 1;
        StartCoroutine(animateReverse());
	}
	
	public void startAnimation()
	{
        currentFrameIndex = 0;
        StartCoroutine(animate());
	}
	
    IEnumerator animate()
    {
        while(currentFrameIndex < frames.Length)
        {
		       
		    setFrame(currentFrameIndex);
            //Go to next frame
            currentFrameIndex++;

            //Wait for a frame
            yield return new WaitForSeconds(1/framesPerSecond);
            
            // With loop set, the index wraps to 0 after the last frame's wait, so the coroutine
            // never ends; without loop, the last frame stays shown.
            if(loop && currentFrameIndex == frames.Length)
            {
            	currentFrameIndex = 0;
            }
        }
    }
    
    public void setFrame(int index)
    {
	    BBUISpriteFrame frame = frames[index];
	    mySprite.spriteName = frame.spriteName;
	    // Resetting to pixel-perfect first makes spriteScale apply to the sprite's own size rather
	    // than compound on the previous frame, so 0.5 always gives half size.
	    mySprite.MakePixelPerfect();
	    mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * frame.spriteScale;
    }
}
