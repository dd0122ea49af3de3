using UnityEngine;

public class Player : MonoBehaviour
{
	public bool curseCompleted;			// tapped through the curse prompt this session
}
