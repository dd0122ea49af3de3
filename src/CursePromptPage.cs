/*
 * Presents a four-word curse line: ShowPage hides each word sprite, then a coroutine reveals them
 * half a second apart, starts an unscaled ping-pong shake on the root, and signals display
 * complete 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CursePromptPage : InputPromptPage
{
	public GameObject yourCurseRooot;
	public tk2dSprite sprite_your;
	public tk2dSprite sprite_curse;
	public tk2dSprite sprite_manifests;
	public tk2dSprite sprite_itself;
	
	public override void ShowPage()
	{
		base.ShowPage();

		sprite_your.renderer.enabled = false;
		sprite_curse.renderer.enabled = false;
		sprite_manifests.renderer.enabled = false;
		sprite_itself.renderer.enabled = false;

		StartCoroutine(coCurseTextPresentation());
	}
	
	public override void HidePage()
	{
		base.HidePage();
		
		// The shake is stopped by name because it runs for 9999 seconds and would otherwise
		// outlast the page.
		iTween.StopByName("cursePromptShake");
		EnableInput(false);
	}
	
	private IEnumerator coCurseTextPresentation()
	{
		sprite_your.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		sprite_curse.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		sprite_manifests.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		sprite_itself.renderer.enabled = true;
		
		iTween.ShakePosition(yourCurseRooot, iTween.Hash( "name", "cursePromptShake", "amount", new Vector3(0.025f, 0.025f), "ignoretimescale", true, "time", 9999f, "space", Space.Self, "looptype", iTween.LoopType.pingPong ));
		
		yield return new WaitForSeconds(0.1f);
		
		OnDisplayCompleteEvent();
	}		
}
