/*
 * On a clip trigger, slides the object by movement over moveTime. It then eases it 5 units up
 * while tilting it toward a small z angle, and eases the rotation back, each stage lasting 0.1
 * seconds.
 */
using UnityEngine;

public class BBKnifeSproing : BBClipEvent
{
	
	public Vector3 movement;
	public float moveTime = 1.0f;
	public float ringAngle = 5.0f;
	
	public override void OnClipTrigger()
	{
		Vector3 startPos = transform.localPosition;
	
		BBAnimationHelper.lerpMe(this, moveTime, (float lerpValue)=>
		{
			transform.localPosition = Vector3.Lerp(startPos, startPos + movement, lerpValue);
		},
		()=>
		{
			ring(ringAngle, 0.5f);
		});
	}
	
	public void ring(float angle, float time)
	{
		Vector3 startRot = transform.localEulerAngles;
		Vector3 endRot1 =  new Vector3(0,0,0.5f);
		Vector3 endRot2 =  new Vector3(0,0,-0.3f);
		
		Vector3 endPos = transform.localPosition;
		endPos.y += 5.0f;

		BBAnimationHelper.lerpMe(this, 0.1f, (float lerpValue)=>
		{
			// Each frame lerps from the current value rather than the start, which eases the
			// motion out and may stop short of the target.
			transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, endRot1, lerpValue);
			transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, lerpValue);
		},
		()=>
		{
			BBAnimationHelper.lerpMe(this, 0.1f, (float lerpValue)=>
			{
				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, startRot, lerpValue);
			});
		});
	}
}
