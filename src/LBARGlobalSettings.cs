/// <summary>
/// Settings shared by every scene for the app's life.
/// </summary>
public class LBARGlobalSettings
{
	static readonly LBARGlobalSettings instance = new LBARGlobalSettings();

	public static LBARGlobalSettings GetInstance { get { return instance; } }

	// Degrees added to the compass heading; StartScript stores it as "MD".
	public float magneticDeclination;
	// The scene that ARManager's asynchronous load opens.
	public string nextScene;
	public bool switchAsynchMode;
	public bool debugMode;
}
