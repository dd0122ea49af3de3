/*
 * Runs the game-over sequence: values are written into every item first, then everything is hidden
 * and revealed in half-second steps. The level meter then animates to this level's share of
 * cleared rooms, and only its completion event shows the run-again buttons, enables input and
 * signals display complete. The two buttons reset the dungeon, log a play event and hide the page.
 */
using UnityEngine;
using System.Collections;


public class GameOverPage : UIPage
{
	public GameObject gameOverTitle;			// texts and numbers
	public HighScoreItem totalDeaths;
	public HighScoreItem roomsCleared;
	public HighScoreItem roomsOldBest;
	public HighScoreItem roomsNewBest;
	public GameObject runAgainButtons;			// buttons
	public tk2dTextMesh levelNumber;			// other text
	public tk2dTextMesh totalRooms;
	public ProgressMeter levelProgressMeter;	// other stuff

	public override void HidePage()
	{
		base.HidePage();

		EnablePage(false);

		OnHideCompleteEvent();
	}

	public override void ShowPage()
	{
		base.ShowPage();
			
		StartCoroutine(coShowGameOverPage());
	}

	private IEnumerator coShowGameOverPage()
	{
		Benchy.Begin("coShowGameOverPage");
		
		DB_ProgressData progressData = DB_ProgressData.Instance;

		totalDeaths.SetItem(progressData.total_deaths.ToString());
		roomsCleared.SetItem(progressData.totalRoomsCleared.ToString());
		roomsOldBest.SetItem(progressData.high_score_rooms_cleared.ToString());
		roomsNewBest.SetItem(progressData.totalRoomsCleared.ToString());
		levelNumber.text = "Level " + (progressData.currentLevel + 1);
		totalRooms.text = progressData.roomsToNextLevel + " Rooms";
		
		EnablePage(true);
		gameOverTitle.SetActive(false);
		totalDeaths.HideItem();
		roomsCleared.HideItem();
		roomsOldBest.HideItem();
		roomsNewBest.HideItem();
		levelNumber.gameObject.SetActive(false);
		totalRooms.gameObject.SetActive(false);
		levelProgressMeter.EnableMeter(false);
 		runAgainButtons.SetActive(false);

		yield return new WaitForSeconds(0.50f);
		gameOverTitle.SetActive(true);
		yield return new WaitForSeconds(0.50f);
		totalDeaths.ShowItem();
		yield return new WaitForSeconds(0.50f);
		roomsCleared.ShowItem();

		// Only a strictly higher count shows the new-best item, which holds totalRoomsCleared; a
		// tie shows the old best.
		if(progressData.totalRoomsCleared > progressData.high_score_rooms_cleared)
			roomsNewBest.ShowItem();
		else
			roomsOldBest.ShowItem();

		yield return new WaitForSeconds(0.50f);
		levelNumber.gameObject.SetActive(true);
		totalRooms.gameObject.SetActive(true);
		// The cast makes this a float division, so 3 rooms cleared of 10 give 0.3, set as a target
		// of 30 on the 0 to 100 meter.
		float totalProgress = (float)progressData.roomsClearedThisLevel / progressData.roomsToNextLevel;
		levelProgressMeter.SetTargetProgress(totalProgress * 100);
		levelProgressMeter.EnableMeter(true);
		yield return new WaitForSeconds(0.50f);
		levelProgressMeter.eventProgressComplete += new ProgressMeter.EventProgressComplete_EventHandler(cbLevelProgressionComplete);
		levelProgressMeter.EnableMeter(true);
		levelProgressMeter.EnableAnimation(true);

		Benchy.End("coShowGameOverPage");

		yield return new WaitForSeconds(0.10f);
	}

	private void cbLevelProgressionComplete()
	{
		// Unsubscribing keeps a later showing of this page from calling this handler twice; a new
		// delegate for the same method and target compares equal, so the removal works.
		levelProgressMeter.eventProgressComplete -= new ProgressMeter.EventProgressComplete_EventHandler(cbLevelProgressionComplete);
		runAgainButtons.SetActive(true);
		EnableInput(true);
		OnDisplayCompleteEvent();
	}
	
	public void OnStartFromBeginning()
	{
		Dungeon.Instance.ResetDungeonToBeginnining();
		Analytics_Controller.Instance.OnEventPlayGame(DB_User.Instance, DB_ProgressData.Instance);
		HidePage();
	}
	
	public void OnResumeRunning()
	{
		Dungeon.Instance.ResetDungeonToLastSegment();
		Analytics_Controller.Instance.OnEventPlayGame(DB_User.Instance, DB_ProgressData.Instance);
		HidePage();
	}
}
