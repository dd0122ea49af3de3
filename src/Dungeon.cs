using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The dungeon of the gameplay scene: it starts the runs, turns a tap into an opened door or a
/// continued prompt, and plays out the monster finding, losing and killing the player.
/// </summary>
public class Dungeon : MonoBehaviour
{
	public Player player;
	public MonsterHand monsterHand;
	public ScreenScratches screenScratches;
	public int roomsToFirstLevel = 5;			// rooms to clear on the first level
	public int roomsAddedPerLevel = 2;			// and how many more on each level after it
	public float grabTime = 1.5f;				// grace time between the grab and the attack
	public float messageTime = 0.5f;			// time between the level-passed messages
	public List<tk2dTextMesh> levelPassedMessage;
	public AudioClip levelPassedShowSound;
	public AudioClip levelPassedCompleteSound;

	private ChaseMeter chaseMeter;

	private static Dungeon ins;
	/// <summary>
	/// Lazily finds the dungeon in the scene, or creates one on a new GameObject.
	/// </summary>
	public static Dungeon Instance
	{
		get
		{
			if (ins == null)
			{
				ins = FindObjectOfType(typeof(Dungeon)) as Dungeon;

				if (ins == null)
					ins = new GameObject("Dungeon").AddComponent<Dungeon>();
			}
			return ins;
		}
	}

	void Awake()
	{
		UIController ui = UIController.Instance;
		chaseMeter = ui.gameplayPage.chaseMeter;

		ui.cursePromptPage.eventDisplayComplete += cbPromptDisplayComplete;
		ui.messagePromptPage.eventDisplayComplete += cbPromptDisplayComplete;
		ui.gameOverPage.eventDisplayComplete += cbGameOverDisplayComplete;
	}

	void Update()
	{
		// A tap continues a prompt that waits for one; otherwise, while the ghost chases, it opens
		// the next door.
		if (Input.GetMouseButtonDown(0))
		{
			UIController ui = UIController.Instance;
			if (ui.cursePromptPage.inputEnabled)
				ContinuePrompt(ui.cursePromptPage);
			else if (ui.messagePromptPage.inputEnabled)
				ContinuePrompt(ui.messagePromptPage);
			else if (chaseMeter.ghostIsChasing)
				OpenDoor();
		}
	}

	public void ResetDungeonToBeginnining()
	{
		StartRun(true);
	}

	public void ResetDungeonToLastSegment()
	{
		StartRun(false);
	}

	private void StartRun(bool fromStart)
	{
		DB_ProgressData progressData = DB_ProgressData.Instance;
		progressData.OnPlayerSpawned(fromStart);
		progressData.OnLevelInitialize(false);

		monsterHand.Reset();
		screenScratches.Reset();
		chaseMeter.ResetMeter();
		UIController.Instance.gameplayPage.ShowPage();

		// A player who has not completed the curse sees it before the chase starts.
		if (!progressData.player_completed_curse && !player.curseCompleted)
			UIController.Instance.cursePromptPage.ShowPage();
		else
			chaseMeter.EnableChase();
	}

	private void OpenDoor()
	{
		DB_ProgressData progressData = DB_ProgressData.Instance;
		progressData.OnRoomCleared(false);
		chaseMeter.AddDistanceBetweenGhostAndPlayer(chaseMeter.distanceToBuffer);

		// The chase waits while the level-passed message is shown.
		if (progressData.roomsClearedThisLevel >= progressData.roomsToNextLevel)
		{
			progressData.OnLevelInitialize(true);
			chaseMeter.StopChase();

			MessagePromptPage messagePage = UIController.Instance.messagePromptPage;
			messagePage.SetupMessage(levelPassedMessage, messageTime, true);
			messagePage.SetupAudio(levelPassedShowSound, levelPassedCompleteSound);
			messagePage.ShowPage();
		}
	}

	private void cbPromptDisplayComplete(UIPage page)
	{
		((InputPromptPage)page).PromptPlayerInput(true);
	}

	private void ContinuePrompt(InputPromptPage page)
	{
		page.PromptPlayerInput(false);
		page.HidePage();

		if (page == UIController.Instance.cursePromptPage)
			player.curseCompleted = true;

		chaseMeter.EnableChase();
	}

	private void cbGameOverDisplayComplete(UIPage page)
	{
		// The best is updated only once the page has shown this run beside the old best.
		DB_ProgressData.Instance.OnUpdateHighScores();
	}

	public void OnMonsterFoundPlayer()
	{
		monsterHand.SetHand(MonsterHand.eHandState.Grabbing);
		monsterHand.ShowHand(true);
		monsterHand.MoveOnscreen();

		StartCoroutine("coAttackPlayer");
	}

	public void OnMonsterLostPlayer()
	{
		StopCoroutine("coAttackPlayer");

		monsterHand.SetHand(MonsterHand.eHandState.Normal);
		monsterHand.MoveOffscreen();
	}

	private IEnumerator coAttackPlayer()
	{
		// A door opened within the grace time loses the monster and stops this attack.
		yield return new WaitForSeconds(grabTime);

		monsterHand.SetHand(MonsterHand.eHandState.Attacking);
		screenScratches.ScratchScreen(monsterHand.handType);
		chaseMeter.StopChase();

		DB_ProgressData.Instance.OnPlayerDied();
		UIController.Instance.gameOverPage.ShowPage();
	}

	/// <summary>
	/// Level zero needs roomsToFirstLevel rooms, and each level after it roomsAddedPerLevel more.
	/// </summary>
	public int GetNumRoomsToLevel(int level)
	{
		return roomsToFirstLevel + level * roomsAddedPerLevel;
	}
}
