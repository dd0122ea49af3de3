/*
 * Runs the splash step: it initializes analytics, waits half a second, then requests the init-data
 * scene and completes once the loader reports a loaded scene.
 */
using UnityEngine;
using System.Collections;

public class AS_SplashScreen : AppStep
{	
	void Start()
	{
		Initialize ();
	}

	protected override void Initialize ()
	{
		Analytics_Controller.Instance.Initialize();

		StartCoroutine(coShowLoading());

		base.Initialize();
	}
	
	IEnumerator coShowLoading()
	{
		yield return new WaitForSeconds(0.5f);
		// The handler removes itself on its first call, so completion happens once.
		LevelLoader_Controller.ins.onLevelLoaded += cbLevelLoaded;
		LevelLoader_Controller.ins.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_INITDATA, false);
	}

	void cbLevelLoaded (string levelName)
	{
		// The scene name is not checked, so any scene reported by the loader completes this step.
		LevelLoader_Controller.ins.onLevelLoaded -= cbLevelLoaded;

		base.Complete();
	}
}
