/*
 * Plays a claw-scratch effect on the left mark, the right mark or both, chosen by the hand type.
 * The chosen marks are shown at zero scale, grow to full size over 0.25 seconds, then fade out
 * over one second, both through iTween callbacks, while the attached AudioSource plays.
 */
using UnityEngine;

public class ScreenScratches : MonoBehaviour 
{
	public tk2dSprite monsterScratchLeft;
	public tk2dSprite monsterScratchRight;
	public Vector3 originalLeftScale;
	public Vector3 originalRightScale;
	public Color originalLeftColor;
	public Color originalRightColor;

	public delegate void OnAttackComplete_EventHandler();
		public event OnAttackComplete_EventHandler onAttackComplete;

	private void Awake()
	{
		iTween.Init(gameObject);
		originalLeftScale = monsterScratchLeft.transform.localScale;
		originalRightScale = monsterScratchRight.transform.localScale;
		Reset();
	}

	public void Reset()
	{
		monsterScratchLeft.renderer.enabled = false;
		monsterScratchRight.renderer.enabled = false;
		// Colors are read here so the fade keeps each mark's tint and changes only its alpha.
		originalLeftColor = monsterScratchLeft.color;
		originalRightColor = monsterScratchRight.color;
	}

	public void ScratchScreen(MonsterHand.eHandType handType)
	{
		// Scales are read again here, so a scale set since Awake becomes the full size reached by
		// the grow tween.
		originalLeftScale = monsterScratchLeft.transform.localScale;
		originalRightScale = monsterScratchRight.transform.localScale;
		// A mark left on by an earlier scratch is hidden, so only this scratch's marks show.
		monsterScratchLeft.renderer.enabled = false;
		monsterScratchRight.renderer.enabled = false;

		if(handType == MonsterHand.eHandType.LeftHand)
		{
			DoScratch(monsterScratchLeft);
		}
		else if(handType == MonsterHand.eHandType.RightHand)
		{
			DoScratch(monsterScratchRight);
		}
		else if(handType == MonsterHand.eHandType.Either)
		{
			DoScratch(monsterScratchLeft);
			DoScratch(monsterScratchRight);
		}

		audio.Play();
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "screenScratchFade", "time", 0.25f, "from", 0.0f, "to", 1f, "easetype", iTween.EaseType.easeInOutSine, "onupdate", "OnScaleScratch"));
		// The 0.25 second delay starts the fade as the grow ends, so a scratch lasts 1.25 seconds
		// in all.
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "screenScratchFade", "time", 1f, "delay", 0.25f, "from", 1.0f, "to", 0f, "easetype", iTween.EaseType.easeInOutSine, "onupdate", "OnFadeScratch"));
	}

	private void OnScaleScratch( float value )
	{
		// Both marks are scaled on each step, but a hidden mark stays invisible.
		monsterScratchLeft.transform.localScale = originalLeftScale * value;
		monsterScratchRight.transform.localScale = originalRightScale * value;
	}

	private void DoScratch(tk2dSprite scratchMark)
	{
		scratchMark.renderer.enabled = true;
		scratchMark.transform.localScale = Vector3.zero;
	}

	private void OnFadeScratch( float value )
	{
		Color tintColor = originalLeftColor;
		tintColor.a = value;
		monsterScratchLeft.color = tintColor;
		
		tintColor = originalRightColor;
		tintColor.a = value;
		monsterScratchRight.color = tintColor;
	}

}
