/*
 * Singleton that tracks the current app step, saves local data on pause and quit, and relays
 * pause, quit and step changes as events. Update reads the Escape key: a first press opens a
 * three-second window and a second press inside it quits. A suspended flag set on pause makes the
 * next Update skip the key check.
 */
using UnityEngine;
using System.Collections;

public class UnityAppState_Controller : MonoBehaviour 
{
	#region Public Data
	//========================
	// EVENT HANDLER
	public delegate void EventApplicationStateChanged_EventHandler(GlobalReferences.AppStepType newAppStepType);
	
	public delegate void EventApplicationPause_EventHandler(bool pause);
	public event EventApplicationPause_EventHandler eventApplicationPause;
	
	public delegate void EventApplicationQuit_EventHandler();
	public event EventApplicationQuit_EventHandler eventApplicationQuit;
	
	public event EventApplicationStateChanged_EventHandler eventApplicationStateChanged;
	
	public GlobalReferences.AppStepType curAppStepType; 
	
	#endregion
	#region Private Data
	/// <summary>
	/// Set when pausing and cleared by the next Update, so an Escape seen on that resume frame is
	/// ignored.
	/// </summary>
	private bool _suspended = false;
	#endregion
	
	#region Properties
	//========================
	public bool suspended
	{
		get { return _suspended; }
	}
	#endregion
	
	private static UnityAppState_Controller ins;
	public static UnityAppState_Controller Instance
	{
		get
		{
			if ( ins == null )
			{
				// Looks up an existing component first and creates a new GameObject only when none
				// is found; both happen only while ins is null.
				ins = FindObjectOfType( typeof( UnityAppState_Controller ) ) as UnityAppState_Controller;
				
				if ( ins == null )
				{
					ins = new GameObject( "UnityAppState_Controller" ).AddComponent<UnityAppState_Controller>();
				}
			}
			
			return ins;
		}
	}

	void Update()
	{
		if (_suspended)
		{
			_suspended = false;	
		} else if (Input.GetKeyDown(KeyCode.Escape)) {

			// While the window from the first press is open, a second Escape falls through to
			// QuitApplication.
			if(!backButtonTimerRunning) //First time pressed back
			{
				// Started by name, so the coroutine name string must match the method below.
				StartCoroutine("coQuittingApplication"); //Start a 3 seconds timer to allow a second back-click
				return;
			}
			
			QuitApplication(); 
		}
	}

	private bool backButtonTimerRunning = false;
	IEnumerator coQuittingApplication ()
	{
		backButtonTimerRunning = true;
		yield return new WaitForSeconds(3f);
		backButtonTimerRunning = false;
		yield return 0;
	}
	
	protected virtual void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			_suspended = true;
			
		}
		
		// Saves on both pause and resume, passing the pause flag through to WriteData.
		SaveData_Local_Controller.Instance.WriteData(pause);
		
		if (this.eventApplicationPause != null)
		{
			this.eventApplicationPause(pause);
		}
	}
	
	protected virtual void OnApplicationQuit()
	{
		if (this.eventApplicationQuit != null)
		{
			this.eventApplicationQuit();
		}
		
		SaveData_Local_Controller.Instance.WriteData(true);
	}
	
	public virtual void SetCurrentAppStep(GlobalReferences.AppStepType appStepType)
	{
		// AppStep_Undefined is neither stored nor broadcast, so the previous step stays current.
		if (appStepType != GlobalReferences.AppStepType.AppStep_Undefined)
		{
			this.curAppStepType = appStepType;
			
			if (this.eventApplicationStateChanged != null)
			{
				this.eventApplicationStateChanged(this.curAppStepType);
			}
		}
		
	}
	
	public virtual GlobalReferences.AppStepType GetCurrentAppStepType()
	{
		return this.curAppStepType;
	}
	
	public void QuitApplication()
	{
		// Calls the quit handler directly so listeners run and data is written before
		// Application.Quit.
		OnApplicationQuit(); // Ensures that application data is saved.
		UnityEngine.Application.Quit(); //Note: This doesn't work on iOS.
	}
}
