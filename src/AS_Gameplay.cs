/*
 * Runs the gameplay step once its object starts: it reports a play event, hides the loading page,
 * then rebuilds the dungeon from the beginning or from the last segment.
 */
using UnityEngine;

public class AS_Gameplay : AppStep
{	
	void Start()
	{
		Initialize ();
	}

	/// <summary>
	/// This override does not call base.Initialize, so the current app step is not recorded and no
	/// initialize event fires.
	/// </summary>
	protected override void Initialize()
	{
		Analytics_Controller.Instance.OnEventPlayGame (DB_User.Instance, DB_ProgressData.Instance);

		UIController.Instance.loadingPage.HidePage ();

		if (DB_ProgressData.Instance.current_level == 0) {
			Dungeon.Instance.ResetDungeonToBeginnining ();
		} else {
			Dungeon.Instance.ResetDungeonToLastSegment ();
		}
	}
}
