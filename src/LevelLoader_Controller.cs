/*
 * Loads scenes additively by enum value. Each name is tracked as loading, then as loaded once
 * Update sees it finish, and onLevelLoaded is raised for it. Both load methods skip scenes already
 * loaded or loading and scenes not fully streamed. A static ins holds the first instance to wake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader_Controller : MonoBehaviour
{
	public enum eSCENE_LIST
	{
		SCENE_SPLASH = 0,
		SCENE_INITDATA = 1,
		SCENE_LOADGAME = 2,
		SCENE_POSTLOADLOGIC = 3,
		SCENE_MAINGAMEUI = 4,
		SCENE_GAMEPLAY = 5
	};
	
	public delegate void OnLevelLoaded_EventHandler (string levelName);
	public event OnLevelLoaded_EventHandler onLevelLoaded;
	
	/// <summary>
	/// Indexed by eSCENE_LIST value, so its order must match the enum; SCENE_GAMEPLAY (5) needs at
	/// least six entries.
	/// </summary>
	public List<string> sceneList;
	
	public static LevelLoader_Controller ins = null;
	
	/// <summary>
	/// Names are only ever added here, so a scene counts as loaded for the life of this component.
	/// </summary>
	private System.Collections.ArrayList levelsLoaded;
	private System.Collections.ArrayList levelsLoading;
	/// <summary>
	/// Holds only scenes started by LoadLevelAsync; Update judges the rest by stream progress or
	/// the active level name.
	/// </summary>
	private Dictionary<string, AsyncOperation> asyncLoads;

	
	void Awake()
	{
		// Later instances still build their own lists, but ins keeps pointing at the first.
		if (ins == null) {
				ins = this;
		} 

		levelsLoaded = new System.Collections.ArrayList();
		levelsLoading = new System.Collections.ArrayList();
		asyncLoads = new Dictionary<string, AsyncOperation>();

	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Polls each frame until every requested scene reports as streamed or loaded (an async
		// load once it is done), then fires onLevelLoaded per scene.
		if (levelsLoading != null && levelsLoading.Count > 0)
		{
	
			for (int i = 0; i < levelsLoading.Count; i++)
			{
				string level = levelsLoading[i].ToString();
				// For example, a scene loaded with LoadLevel has no asyncLoads entry, so it counts
				// as done once its stream progress reaches 1 or it is the loaded level.
				if ((asyncLoads.ContainsKey(level) ? asyncLoads[level].isDone : Application.GetStreamProgressForLevel(level) >= 1) || Application.loadedLevelName == level)
				{
					// After RemoveAt the next entry shifts into index i and is passed over by i++,
					// so it is checked on the following frame.
					levelsLoading.RemoveAt(i);
					levelsLoaded.Add(level);
					if (onLevelLoaded != null)
				    {
				        onLevelLoaded(level);
				    }
				}
			}
			// Restores the priority raised by a backgroundPriority load once nothing is left
			// pending.
			if (levelsLoading.Count == 0 && Application.backgroundLoadingPriority != ThreadPriority.Normal)
			{
				Application.backgroundLoadingPriority = ThreadPriority.Normal;
			}
		}
	}
	
	public bool IsLevelLoaded(eSCENE_LIST sceneType)
	{
		return IsLevelLoaded(GetSceneName(sceneType));
	}
	
	public bool IsLevelLoaded(string levelName)
	{
		foreach(string level in levelsLoaded.ToArray())
		{
			if (level == levelName)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsLevelLoading(eSCENE_LIST sceneType)
	{
		return IsLevelLoading(GetSceneName(sceneType));
	}
	
	public bool IsLevelLoading(string levelName)
	{
		for (int i = 0; i < levelsLoading.Count; i++)
		{
			if (levelName == levelsLoading[i].ToString())
			{
				return true;
			}
		}
		return false;
	}
	
	public void LoadLevel(eSCENE_LIST sceneType, bool backgroundPriority)
	{
		//loading sync since we have issues with making sure the main menu was loaded before
		//loading ads
		string sceneName = this.GetSceneName(sceneType);
		if ((IsLevelLoaded(sceneName)) || (IsLevelLoading(sceneName)))
		{
			return;
		}
		
		// A scene not fully streamed is neither loaded nor tracked, so no onLevelLoaded will ever
		// fire for that request.
		if (Application.GetStreamProgressForLevel(sceneName) == 1)
		{
			if (backgroundPriority)
	        {
	            Application.backgroundLoadingPriority = ThreadPriority.High;
	        }
			Application.LoadLevelAdditive(sceneName);
			levelsLoading.Add(sceneName);
		}
	}
	
	public void LoadLevelAsync(eSCENE_LIST sceneType, bool backgroundPriority)
	{
		string sceneName = this.GetSceneName(sceneType);
		if ((IsLevelLoaded(sceneName)) || (IsLevelLoading(sceneName)))
		{
			return;
		}
		
		if (Application.GetStreamProgressForLevel(sceneName) == 1)
		{
			if (backgroundPriority)
	        {
	            Application.backgroundLoadingPriority = ThreadPriority.High;
	        }
			// Storing the operation lets Update wait for isDone instead of stream progress.
			asyncLoads[sceneName] = Application.LoadLevelAdditiveAsync(sceneName);
			levelsLoading.Add(sceneName);
		}
	}
	
	public string GetSceneName(eSCENE_LIST sceneType)
	{
		return sceneList[(int)sceneType];
	}
}
