/*
 * Tests the scene flow from the extractor through the intro to the AR scene, and the start scene's
 * buttons and settings. Scenes are chosen by name, and the AR scene to open is handed over through
 * the PlayerPrefs key "LBARScene". Each test sets platform, paths and prefs on the host's static
 * objects, adds components, then steps frames with Engine and checks ActiveScene, PlayerPrefs and
 * the log.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneFlowTests : HostTest
{
	[Fact]
	public void OpeningRunsFromObbExtractorThroughTheIntroToTheChosenScene()
	{
		// The handler builds the intro scene's objects by hand: once the intro loads, an ARManager
		// stores S02Snake and the intro is played, so the following frame opens S02Snake.
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "IntroLBARScene") {
				GameObject manager = new GameObject("ARManager");
				manager.AddComponent<ARManager>();
				manager.SendMessage("StartAR", "S02Snake");
				Add<LBARIntro>("Intro").Play();
			}
		};
		Add<ObbExtractor>("ObbExtractor");
		// Each step is one frame: the first goes from the extractor to the intro, the second from
		// the intro to the stored scene.
		Engine.Frame();
		Assert.Equal("IntroLBARScene", ActiveScene);
		Engine.Frame();
		Assert.Equal("S02Snake", ActiveScene);
	}

	[Fact]
	public void ObbExtractorCopiesTheDatasetsOnAndroidThenOpensTheIntro()
	{
		string root = Directory.CreateTempSubdirectory().FullName;
		Application.platform = RuntimePlatform.Android;
		// CreateDirectory makes root/StreamingAssets/Vuforia, and Parent gives
		// root/StreamingAssets, so the datasets below sit in a Vuforia folder under
		// streamingAssetsPath.
		Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(root, "StreamingAssets", "Vuforia")).Parent.FullName;
		Application.persistentDataPath = Path.Combine(root, "Data");
		File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "Vuforia", "Dalritra.dat"), "dat");
		File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "Vuforia", "Dalritra.xml"), "<xml/>");
		Add<ObbExtractor>("ObbExtractor");
		// Half a second of frames gives the copy and the change to the intro time to finish.
		Engine.Run(0.5f);
		Assert.Equal("dat", File.ReadAllText(Path.Combine(root, "Data", "Vuforia", "Dalritra.dat")));
		Assert.Equal("<xml/>", File.ReadAllText(Path.Combine(root, "Data", "Vuforia", "Dalritra.xml")));
		Assert.Contains("obbFileMoveFinished", log.ToString());
		Assert.Equal("IntroLBARScene", ActiveScene);

		// A file that can't be read leaves the earlier copy as it was.
		File.Delete(Path.Combine(Application.streamingAssetsPath, "Vuforia", "Dalritra.xml"));
		// This second run starts with the .xml missing from StreamingAssets, so reading it fails.
		Add<ObbExtractor>("ObbExtractor");
		Engine.Run(0.5f);
		// The .xml copied by the first run still holds "<xml/>", and the failure shows up only as
		// an error in the log.
		Assert.Equal("<xml/>", File.ReadAllText(Path.Combine(root, "Data", "Vuforia", "Dalritra.xml")));
		Assert.Contains("Error: ", log.ToString());
		Directory.Delete(root, true);
	}

	[Theory]
	[InlineData("S01Cassowary", "S01Cassowary")]
	[InlineData("S03Butterflies", "S03Butterflies")]
	[InlineData("Elsewhere", "S00All")]
	public void IntroPlaysTheStoredScene(string stored, string opened)
	{
		PlayerPrefs.SetString("LBARScene", stored);
		Add<LBARIntro>("Intro").Play();
		Engine.Frame();
		Assert.Equal(opened, ActiveScene);
	}

	[Theory]
	[InlineData("0")]
	[InlineData("1")]
	public void ARManagerStoresTheSceneAndOpensTheIntro(string asynch)
	{
		int loads = 0;
		SceneManager.sceneLoaded += (scene, mode) => loads++;
		ARManager manager = Add<ARManager>("ARManager");
		manager.SetUseAsynch(asynch);
		manager.StartAR("S03Butterflies");
		Engine.Frame();
		Assert.Equal("S03Butterflies", PlayerPrefs.GetString("LBARScene"));
		Assert.Equal("IntroLBARScene", ActiveScene);

		// On the intro the scene is only stored; ReturnFromARScene opens the intro again.
		manager = Add<ARManager>("ARManager");
		manager.StartAR("S01Cassowary");
		Engine.Frame();
		Assert.Equal("S01Cassowary", PlayerPrefs.GetString("LBARScene"));
		// The second StartAR runs while the intro is already active, so it only stores the name
		// and the load count stays 1.
		Assert.Equal(1, loads);
		// Even with an empty argument this opens the intro again, which brings the count to 2.
		manager.ReturnFromARScene("");
		Engine.Frame();
		Assert.Equal(2, loads);
		manager.SetLanguage("de");
		Assert.Equal("de", PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void SetModeTakesOnlyOneOrZero()
	{
		ARManager manager = Add<ARManager>("ARManager");
		manager.SetMode("1");
		// "yes" is neither "1" nor "0", so debugMode keeps the true set by "1".
		manager.SetMode("yes");
		Assert.True(LBARGlobalSettings.GetInstance.debugMode);
		// StartScript writes the same global debug flag as ARManager.
		Add<StartScript>("Start").SetMode("0");
		Assert.False(LBARGlobalSettings.GetInstance.debugMode);
	}

	[Fact]
	public void StartSceneShowsAndStoresTheMagneticDeclination()
	{
		// The stored value must reach both the input field and the global settings on the first
		// frame.
		PlayerPrefs.SetFloat("MD", 12.5f);
		InputField md = Add<InputField>("MD");
		StartScript start = Add<StartScript>("Start");
		Engine.Frame();
		Assert.Equal(12.5f.ToString(), md.text);
		Assert.Equal(12.5f, LBARGlobalSettings.GetInstance.magneticDeclination);

		md.text = "7";
		start.SetMD();
		Assert.Equal(7f, PlayerPrefs.GetFloat("MD"));
		// Text that isn't a number leaves the stored 7 in place.
		md.text = "east";
		start.SetMD();
		Assert.Equal(7f, PlayerPrefs.GetFloat("MD"));
	}

	[Fact]
	public void StartSceneButtonsOpenTheirScenes()
	{
		Add<InputField>("MD");
		StartScript start = Add<StartScript>("Start");
		Opens("IntroLBARScene", () => start.StartScene("S02Snake"));
		Assert.Equal("S02Snake", PlayerPrefs.GetString("LBARScene"));
		Opens("Start", start.ReturnToStart);
		Opens("A01Map", () => start.StartAnyScene("A01Map"));
		Opens("Start", start.OpenSceneList);
		// StartLBAR opens InitLBARScene even when it is given an empty name.
		Opens("InitLBARScene", () => start.StartLBAR(""));

		// StartAR opens only the visitor centre's overlay; any other name is stored.
		Opens("InitLBARScene", () => start.StartAR("S01Cassowary"));
		Assert.Equal("S01Cassowary", PlayerPrefs.GetString("LBARScene"));
		Opens("A00VisitorCentreImageOverlay", () => start.StartAR("A00VisitorCentreImageOverlay"));
	}

	/// Presses the button and runs the frame at whose end the scene changes.
	static void Opens(string scene, System.Action press)
	{
		press();
		Engine.Frame();
		Assert.Equal(scene, ActiveScene);
	}
}
