using UnityEngine;

/// <summary>
/// Base for the pages. The page's visuals sit under pageRoot, which EnablePage turns on and off; the
/// page component itself stays active, so its Update and coroutines keep running.
/// </summary>
public class UIPage : MonoBehaviour
{
	public GameObject pageRoot;
	public bool visible;
	public bool inputEnabled;			// does the page take a tap

	public delegate void PageEvent_EventHandler(UIPage page);
	public event PageEvent_EventHandler eventDisplayComplete;
	public event PageEvent_EventHandler eventHideComplete;

	public virtual void ShowPage()
	{
		visible = true;
		EnablePage(true);
	}

	public virtual void HidePage()
	{
		visible = false;
		EnablePage(false);
	}

	public void EnablePage(bool enable)
	{
		pageRoot.SetActive(enable);
	}

	public void EnableInput(bool enable)
	{
		inputEnabled = enable;
	}

	protected void OnDisplayCompleteEvent()
	{
		if (eventDisplayComplete != null)
			eventDisplayComplete(this);
	}

	protected void OnHideCompleteEvent()
	{
		if (eventHideComplete != null)
			eventHideComplete(this);
	}
}
