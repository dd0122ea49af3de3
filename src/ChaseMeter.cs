/*
 * Moves a monster icon toward the player icon as a chase meter: while chasing, each frame adds the
 * current ghost speed to the distance and places the icon that fraction of the way between the two
 * markers. Speed is ramped up from zero by a named iTween that calls OnGhostAccelerate. Reaching
 * the end tells the Dungeon once, and AddDistanceBetweenGhostAndPlayer pushes the ghost back,
 * tells the Dungeon it lost the player if it had caught them, and restarts the ramp.
 */
using UnityEngine;

public class ChaseMeter : MonoBehaviour
{

	public tk2dSprite monsterIcon;
	public tk2dSprite playerIcon;
	public tk2dSlicedSprite chaseMeter;
	public tk2dSlicedSprite redChaseMeter;
	public GameObject startPosition;		// monster
	public GameObject endPosition;			// player

	public float distanceToBuffer;			// distance to buffer player from monster
	public float distanceToPlayer;			// current distance to monster
	public float currentGhostSpeed;			// current ghost speed
	public ChaseMeterData chaseData;
	public bool ghostIsChasing;
	public bool meterIsFlashing;
	public bool killingPlayer;

	public void ResetMeter()
	{
		killingPlayer = false;
		distanceToPlayer = 0;
		currentGhostSpeed = 0;
		
		monsterIcon.transform.localPosition = startPosition.transform.localPosition;
		playerIcon.transform.localPosition = endPosition.transform.localPosition;

		EnableMeter(false);
		FlashMeter(false);
	}

	private void Update()
	{
		if(ghostIsChasing)
		{
			// Distance is capped at maxDistanceToPlayer so progress never goes past 1; with max
			// 100, distance 90 and speed 5, two seconds bring it to 100 and it stays there.
			distanceToPlayer += currentGhostSpeed * Time.deltaTime;
			if(distanceToPlayer >= chaseData.maxDistanceToPlayer)
				distanceToPlayer = chaseData.maxDistanceToPlayer;

			float progress = distanceToPlayer / chaseData.maxDistanceToPlayer;
			Vector3 newPosition = startPosition.transform.position + ((endPosition.transform.position - startPosition.transform.position) * progress); 
			// The z comes from the end marker alone, so the icon's depth does not shift as it
			// moves.
			newPosition.z = endPosition.transform.position.z;
			monsterIcon.transform.position = newPosition;
																		// if ghost catches player, kill player
			if(!killingPlayer && distanceToPlayer >= chaseData.maxDistanceToPlayer)
			{
				// The killingPlayer flag makes the catch notice fire once per catch, not on every
				// frame the ghost stays at the end.
				killingPlayer = true;
				Dungeon.Instance.OnMonsterFoundPlayer();
			}
		}
	}
	public void EnableChase()
	{
		EnableMeter(true);
	}
	
	public void StopChase()
	{
		EnableMeter(false);
	}

	public void AddDistanceBetweenGhostAndPlayer(float distanceAdded)
	{
		// Only a positive product pushes the ghost back; distance 90, distanceAdded 20 and
		// multiplier 1 give 70, a progress of 0.7, and the speed ramp starts again from zero.
		float distance = distanceAdded * chaseData.openDoorGhostBufferDistanceMultiplier;
		if(distance > 0)
		{
			distanceToPlayer -= distance;
			if(distanceToPlayer < 0)
				distanceToPlayer = 0;

			ResetGhostSpeed();
			SpeedUpGhost();

			if(killingPlayer)
			{
				killingPlayer = false;
				Dungeon.Instance.OnMonsterLostPlayer();
			}
		}
	}

	private void EnableMeter(bool enable)
	{
		monsterIcon.renderer.enabled = enable;
		playerIcon.renderer.enabled = enable;
		chaseMeter.renderer.enabled = enable;
		redChaseMeter.renderer.enabled = false;
		
		// The chase state changes only on a transition, so enabling a meter that is already
		// chasing does not restart the speed ramp.
		if(!ghostIsChasing && enable)
		{
			ghostIsChasing = true;
			ResetGhostSpeed();
			SpeedUpGhost();
		}
		else if(ghostIsChasing && !enable)
		{
			ghostIsChasing = false;
			ResetGhostSpeed();
		}
	}

	private void SpeedUpGhost()
	{
		// Ramps speed from 0 to maxGhostSpeed after a 0.2 second delay, over ghostTimeToSpeedUp
		// seconds with an exponential ease-in; the name lets ResetGhostSpeed stop it.
		iTween.ValueTo( this.gameObject, iTween.Hash("name", "speedUpChaseMeter", "from", 0.0f, "to", chaseData.maxGhostSpeed, "delay", 0.2f, "time", chaseData.ghostTimeToSpeedUp, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnGhostAccelerate"));
	}
	
	private void ResetGhostSpeed()
	{
		currentGhostSpeed = 0;
		iTween.StopByName("speedUpChaseMeter");
	}
	
	private void OnGhostAccelerate( float value )
	{
		currentGhostSpeed = value;
	}
	
	private void FlashMeter(bool flash)
	{
		// A flash starts only while chasing and not already flashing; any other call clears the
		// flag and stops the named tween.
		if(ghostIsChasing &&
			!meterIsFlashing &&
			flash)
		{
			Color tintColor = Color.white;
			tintColor.a = 0;
			redChaseMeter.color = tintColor;
			redChaseMeter.renderer.enabled = true;
			meterIsFlashing = true;
			iTween.ValueTo(this.gameObject, iTween.Hash("name", "flashChaseMeter", "from", 0.0f, "to", 1.0f, "time", 1.0f, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnFlashMeter"));
		}
		else
		{
			meterIsFlashing = false;
			iTween.StopByName("flashChaseMeter");
		}
	}
	
	private void OnFlashMeter( float value )
	{
		Color tintColor = Color.white;
		tintColor.a = value;
		redChaseMeter.color = tintColor;
	}
}
