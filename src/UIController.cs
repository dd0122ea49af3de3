using UnityEngine;

/// <summary>
/// Holds the pages that the game opens.
/// </summary>
public class UIController : MonoBehaviour
{
	public LoadingPage loadingPage;
	public GameplayPage gameplayPage;
	public GameOverPage gameOverPage;
	public CursePromptPage cursePromptPage;
	public MessagePromptPage messagePromptPage;

	private static UIController ins;
	/// <summary>
	/// Lazily finds the UI in the scene, or creates an empty one on a new GameObject.
	/// </summary>
	public static UIController Instance
	{
		get
		{
			if (ins == null)
			{
				ins = FindObjectOfType(typeof(UIController)) as UIController;

				if (ins == null)
					ins = new GameObject("UIController").AddComponent<UIController>();
			}
			return ins;
		}
	}
}
