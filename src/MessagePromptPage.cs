/*
 * Presents a sequence of text meshes one at a time: SetupMessage clones the given templates under
 * the message root, and ShowPage hides the clones and starts a coroutine that reveals them. Every
 * message but the last plays the show sound; the last raises onMessageShake, may shake the root
 * and plays the complete sound, and display complete is signalled after the last wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessagePromptPage : InputPromptPage
{
	public GameObject messageRoot;
	public bool waitAtBeginning;
	public bool shakeMessage;
	public float timeBetweenMessages;
	public List<tk2dTextMesh> showMessage;

	private AudioClip showSound;
	private AudioClip completeDisplaySound;

	public delegate void OnMessageShake_EventHandler();
	public event OnMessageShake_EventHandler onMessageShake;

	public override void ShowPage()
	{
		base.ShowPage();

		foreach(tk2dTextMesh text in showMessage)
		{
			text.renderer.enabled = false;
		}
		StartCoroutine(coMessagePresentation());
	}
	
	public override void HidePage()
	{
		base.HidePage();

		iTween.StopByName("messagePromptShake");
		EnableInput(false);
	}
	
	public void SetupAudio(AudioClip show, AudioClip complete)
	{
		showSound = show;
		completeDisplaySound = complete;
	}

	public void SetupMessage(List<tk2dTextMesh> message, float messageTime, bool shakeAtEnd)
	{
		// Earlier clones are destroyed first so repeated setups do not pile up under the root;
		// each copy keeps its template's local position.
		if(showMessage != null)
		{
			foreach(tk2dTextMesh text in showMessage)
			{
				Destroy (text.gameObject);
			}

			showMessage.Clear();
		}

		foreach(tk2dTextMesh text in message)
		{
			tk2dTextMesh newText = Instantiate(text) as tk2dTextMesh;
			newText.transform.parent = messageRoot.transform;
			newText.transform.localPosition = text.transform.localPosition;
			showMessage.Add (newText);
		}

		timeBetweenMessages = messageTime;
		shakeMessage = shakeAtEnd;
	}
	
	private IEnumerator coMessagePresentation()
	{
		if(waitAtBeginning)
			yield return new WaitForSeconds(timeBetweenMessages);

		// Timing is one interval per message plus one more when waitAtBeginning is set: three
		// messages at 0.5 seconds take 1.5 seconds, or 2.0 with the wait; an empty list signals
		// completion right after the optional wait.
		foreach(tk2dTextMesh message in showMessage)
		{
			message.renderer.enabled = true;
			if(message == showMessage[showMessage.Count-1])
			{
				ShakeMessageRoot();
				PlaySound(completeDisplaySound);
			}
			else
			{
				PlaySound(showSound);
			}

			yield return new WaitForSeconds(timeBetweenMessages);
		}
		
		OnDisplayCompleteEvent();
	}
	
	private void ShakeMessageRoot()
	{
		if(onMessageShake != null)
			onMessageShake();

		if(shakeMessage)
			iTween.ShakePosition(messageRoot, iTween.Hash( "name", "messagePromptShake", "amount", new Vector3(0.025f, 0.025f), "ignoretimescale", true, "time", 9999f, "space", Space.Self, "looptype", iTween.LoopType.pingPong ));
	}

	private void PlaySound(AudioClip source)
	{
		if(audio && source)
		{
			audio.PlayOneShot(source);
		}
	}
}
