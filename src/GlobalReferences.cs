/// <summary>
/// Names shared across the app: the app steps and the client platform.
/// </summary>
public class GlobalReferences
{
	// Undefined comes first, so a step left unset in the scene is ignored by SetCurrentAppStep.
	public enum AppStepType
	{
		AppStep_Undefined,
		AppStep_Splash,
		AppStep_InitData,
		AppStep_Gameplay
	}

	public const string CLIENT_PLATFORM_GOOGLE_PLAY = "google";
}
