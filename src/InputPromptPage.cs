/*
 * Base for pages that wait for the player: input stays off after ShowPage until
 * PromptPlayerInput(true) turns it on and pulses the prompt text.
 */
using UnityEngine;

public class InputPromptPage : UIPage
{
	public tk2dTextMesh inputPrompt;

	public override void ShowPage()
	{
		base.ShowPage();

		EnableInput(false);
	}	

	public override void HidePage()
	{
		base.HidePage();
		
		iTween.StopByName("promptPlayerInput");
		EnableInput(false);
	}

	public void PromptPlayerInput(bool enable)
	{
		EnableInput(enable);

		inputPrompt.renderer.enabled = enable;
		
		if(enable)
		{
			Color tintColor = Color.white;
			tintColor.a = 0;
			inputPrompt.color = tintColor;
			// Alpha goes from 0 to 1 over one second and back in a ping-pong loop until the tween
			// is stopped by name.
			iTween.ValueTo(this.gameObject, iTween.Hash("name", "promptPlayerInput", "from", 0.0f, "to", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.easeInExpo, "looptype", iTween.LoopType.pingPong, "onupdate", "OnTweenMenuFade"));
		}
		else
			iTween.StopByName("promptPlayerInput");
	}
	
	private void OnTweenMenuFade( float value )
	{
		Color tintColor = Color.white;
		tintColor.a = value;
		inputPrompt.color = tintColor;
	}
}
