/*
 * Tuning values read by the chase meter: catch distance, top speed, ramp time and push-back
 * multiplier.
 */
using UnityEngine;

public class ChaseMeterData : MonoBehaviour
{
	public float maxDistanceToPlayer = 100;
	public float maxGhostSpeed = 5;
	public float ghostTimeToSpeedUp = 1;
	public float openDoorGhostBufferDistanceMultiplier = 1;
}
