using UnityEngine;

public class Util : MonoBehaviour
{
	private bool debugLogEnabled = true;

	private static Util ins;
	/// <summary>
	/// Lazily finds an existing Util in the scene, or creates one on a new GameObject.
	/// </summary>
	public static Util Instance
	{
		get
		{
			if (ins == null)
			{
				ins = FindObjectOfType(typeof(Util)) as Util;

				if (ins == null)
					ins = new GameObject("Util").AddComponent<Util>();
			}
			return ins;
		}
	}

	public void Initialize()
	{
		// A production build logs only when its switch is on; every other build logs.
		SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
		debugLogEnabled = saveData.publishSettings != SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION || saveData.switch_debug_log_production;
	}

	public void DebugLog(string message)
	{
		if (debugLogEnabled)
			Debug.Log(message);
	}
}
