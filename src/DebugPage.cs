/*
 * Shows level and room counters while a debug switch is on, refreshing the text every frame the
 * page is visible.
 */
using UnityEngine;

public class DebugPage : UIPage
{
	public tk2dTextMesh roomsCleared;
	public tk2dTextMesh roomsToLevel;
	public tk2dTextMesh levelsCleared;
	
	// Use this for initialization
	void Start ()
	{
		if(SaveData_Local_Controller.Instance.switch_global_debug_page)
			ShowPage();
		else
			HidePage();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(visible)
		{
			roomsCleared.text = "Total Rooms: " + DB_ProgressData.Instance.totalRoomsCleared.ToString();
			// Shows the rooms still needed; 10 rooms to the next level with 3 cleared gives "To
			// Level: 7".
			roomsToLevel.text = "To Level: " + (DB_ProgressData.Instance.roomsToNextLevel - DB_ProgressData.Instance.roomsClearedThisLevel);
			levelsCleared.text = "Level: " + DB_ProgressData.Instance.currentLevel.ToString();
		}
	}
	
	public override void ShowPage()
	{
		base.ShowPage();
		
		OnDisplayCompleteEvent();
	}
	
	public override void HidePage()
	{
		base.HidePage();
		
		OnHideCompleteEvent();
	}
}
