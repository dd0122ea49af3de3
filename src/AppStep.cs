/*
 * Base for each startup step. Initialize records appStepType with the app state controller and
 * raises eventAppStepInitialize, and Complete raises eventAppStepComplete. Subclasses choose when
 * to call each.
 */
using UnityEngine;

public class AppStep : MonoBehaviour
{
	public GlobalReferences.AppStepType appStepType;
	
	public delegate void AppStepInitialize_EventHandler();
	public event AppStepInitialize_EventHandler eventAppStepInitialize;
	
	public delegate void AppStateComplete_EventHandler();
	public event AppStateComplete_EventHandler eventAppStepComplete;
	
	protected virtual void Initialize()
	{
		// A step left as AppStep_Undefined is ignored by SetCurrentAppStep, but the initialize
		// event still fires.
		UnityAppState_Controller.Instance.SetCurrentAppStep(appStepType);
		
		if (eventAppStepInitialize != null)
		{
			eventAppStepInitialize();
		}
	}
	
	protected virtual void Complete()
	{
		if (eventAppStepComplete != null)
		{
			eventAppStepComplete();
		}
	}
	
}
