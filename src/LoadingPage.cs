/*
 * Shows its progress meter with the page and hides it on hide, without starting the meter's
 * animation.
 */
using UnityEngine;

public class LoadingPage : UIPage
{
	public ProgressMeter progressMeter;
	public tk2dTextMesh loadingText;

	public override void ShowPage()
	{
		base.ShowPage();

		progressMeter.EnableMeter(true);
	}	
	
	public override void HidePage()
	{
		base.HidePage();

		progressMeter.EnableMeter(false);
	}
}
