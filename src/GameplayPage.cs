/*
 * Shows the total rooms cleared during play, setting it on show and then refreshing it every frame
 * while visible.
 */
using UnityEngine;

public class GameplayPage : UIPage
{

	public tk2dTextMesh roomsCleared;
	public ChaseMeter chaseMeter;
	
	// Update is called once per frame
	public void Update ()
	{
		if(visible)
		{
			roomsCleared.text = DB_ProgressData.Instance.totalRoomsCleared.ToString();
		}
	}
	
	public override void ShowPage()
	{
		base.ShowPage();
		
		roomsCleared.enabled = true;
		// Set here too so the count is right before the first Update runs.
		roomsCleared.text = DB_ProgressData.Instance.totalRoomsCleared.ToString();
		EnablePage(true);
		
		OnDisplayCompleteEvent();
	}
	
	public override void HidePage()
	{
		base.HidePage();
		
		roomsCleared.enabled = false;
		EnablePage(false);
		
		OnHideCompleteEvent();
	}
}
