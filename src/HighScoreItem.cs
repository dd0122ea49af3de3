/*
 * A labelled value whose root object is shown or hidden as a whole; SetItem changes only the value
 * text and does not show it.
 */
using UnityEngine;

public class HighScoreItem : MonoBehaviour
{
	public GameObject itemRoot;
	public tk2dTextMesh itemDescription;
	public tk2dTextMesh itemValue;

	public virtual void HideItem()
	{
		EnableItem(false);
	}

	public virtual void SetItem(string value)
	{
		itemValue.text = value;
	}
	
	public virtual void ShowItem()
	{
		EnableItem(true);
	}
	
	public virtual void HidePage()
	{
		EnableItem(false);
	}
	
	public virtual void EnableItem(bool enable) 
	{ 
		itemRoot.SetActive(enable);
	}

}
