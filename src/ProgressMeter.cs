/*
 * Animates an icon along a track from the start marker to the end marker as progress grows from 0
 * to 100 at animateSpeed per second. A target of zero or more stops the animation there and raises
 * eventProgressComplete; a negative target runs on, wrapping to 0 when loop is set.
 */
using UnityEngine;

public class ProgressMeter : MonoBehaviour
{
	public tk2dSprite movingIcon;
	public tk2dSprite targetIcon;
	public tk2dSlicedSprite meter;
	public GameObject startPosition;		// monster
	public GameObject endPosition;			// player
	
	public float progress;	
	public bool animating;
	public bool animateToProgress;
	public bool loop;
	public float targetProgress = -1;
	public float animateSpeed = 10;

	public delegate void EventProgressComplete_EventHandler();
	public event EventProgressComplete_EventHandler eventProgressComplete;

	public void ResetMeter()
	{
		progress = 0;
		
		movingIcon.transform.localPosition = startPosition.transform.localPosition;
		targetIcon.transform.localPosition = endPosition.transform.localPosition;
	}

	private void Update()
	{
		if(animating)
		{
			if(loop && progress >= 100)
				progress = 0;

			progress += animateSpeed * Time.deltaTime;
			// With animateSpeed 10 and a target of 30, progress reaches 30 after about three
			// seconds, is set to exactly 30, and the event fires once because animating is cleared
			// first.
			if(targetProgress >= 0 && progress >= targetProgress)
			{
				progress = targetProgress;
				animating = false;

				if(eventProgressComplete != null)
					eventProgressComplete();	
			}
			
			if(progress >= 100)
				progress = 100;

			UpdateMeterAnimation();
		}
	}

	public virtual void SetTargetProgress(float newProgress)
	{
		// Progress goes back to 0, so the meter animates up from the start rather than from where
		// it was.
		ResetMeter();
		targetProgress = newProgress;
	}

	public virtual void UpdateMeterAnimation()
	{
		float totalProgress = progress / 100;
		Vector3 newPosition = startPosition.transform.position + ((endPosition.transform.position - startPosition.transform.position) * totalProgress); 
		newPosition.z = endPosition.transform.position.z;
		movingIcon.transform.position = newPosition;
	}

	public void EnableMeter(bool enable)
	{
		movingIcon.renderer.enabled = enable;
		targetIcon.renderer.enabled = enable;
		meter.renderer.enabled = enable;
	}
	
	public void EnableAnimation(bool animate)
	{
		if(animating && !animate)
		{
			animating = false;
		}
		else if(!animating && animate)
		{
			animating = true;
		}
	}
}
