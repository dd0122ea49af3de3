/*
 * Controls one monster hand sprite: its state picks a sprite by name, and it can be shown or
 * hidden, snapped to the on- or offscreen marker, or moved there by a one-second iTween. Awake
 * initializes iTween on the object and resets the hand to the normal sprite, hidden and offscreen.
 */
using UnityEngine;


public class MonsterHand : MonoBehaviour 
{
	public enum eHandType
	{
		Either,
		LeftHand,
		RightHand
	}
	
	public enum eHandState
	{
		Normal,
		Grabbing,
		Attacking
	}
	
	public eHandType handType;
	public eHandState handState;
	public GameObject onScreenPosition;
	public GameObject offScreenPosition;
	public tk2dSprite monsterHand;
	public bool handsOnscreen;
	
	public string normalHand = "";
	public string attackingHand = "";
	public string grabbingHand = "";


	public delegate void OnShowHandComplete_EventHandler();
	public event OnShowHandComplete_EventHandler onShowHandComplete;

	
	private void Awake()
	{
		iTween.Init(gameObject);
		Reset();
	}
	
	public void Reset()
	{
		SetHand(eHandState.Normal);
		ShowHand(false);
		SetOffscreen();
	}
	
	public void ShowHand(bool show)
	{
		monsterHand.renderer.enabled = show;
	}
	
	public void SetOnscreen()
	{
		// The snap methods copy local positions, while the move methods tween to the markers'
		// world positions.
		monsterHand.transform.localPosition = onScreenPosition.transform.localPosition;
	}

	public void SetOffscreen()
	{
		monsterHand.transform.localPosition = offScreenPosition.transform.localPosition;
	}
	
	public void MoveOnscreen()
	{
		iTween.MoveTo(monsterHand.gameObject, iTween.Hash("position", onScreenPosition.transform.position, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
	}

	public void MoveOffscreen()
	{
		iTween.MoveTo(monsterHand.gameObject, iTween.Hash("position", offScreenPosition.transform.position, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
	}
	
	public virtual void SetHand(eHandState newHandState)
	{
		handState = newHandState;

		if(handState == eHandState.Normal)
		{
			// Each state looks up its sprite by the name in the matching string field; a state
			// value outside these three leaves the sprite unchanged.
			monsterHand.spriteId = monsterHand.GetSpriteIdByName(normalHand);
		}
		else if(handState == eHandState.Grabbing)
		{
			monsterHand.spriteId = monsterHand.GetSpriteIdByName(grabbingHand);
		}
		else if(handState == eHandState.Attacking)
		{
			monsterHand.spriteId = monsterHand.GetSpriteIdByName(attackingHand);
		}
	}

	private void OnShowComplete()
	{
		if(onShowHandComplete != null)
			onShowHandComplete();
	}
}
