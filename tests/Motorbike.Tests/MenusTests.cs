using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 14, 15 and 16: the navigation bar, pause and kept settings; the rider and bike choice; gamepads and VR.
public class MenusTests : IDisposable
{
	// The pads' and XR's state is static in the game: each test starts, and leaves it, as a run with neither, on the desktop build.
	public MenusTests() { Dispose(); }

	public void Dispose()
	{
		InputManager.xri = InputManager.vos = InputManager.iDSet = false;
		InputManager.ctrlID1 = InputManager.ctrlID2 = 0;
		GUISettingss.gamePad = GUISettingss.ps3 = PlayIntroSound.gamepadConnected = false;
		foreach (InputAction action in Scenes.xrActions.Values) action.SetValue(0f);
		Scenes.vr = false;
		Scenes.store = AppStore.Mobile;
		Application.platform = RuntimePlatform.LinuxPlayer;
		PlayIntroSound.mobile = false;
	}

	static string Active => SceneManager.GetActiveScene().name;

	[Fact]
	public void ClickOnANavigationButtonLoadsItsScene()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		Host.RunFrames(1);
		Assert.Contains(LanguageManager.GetText("New Game"), GUIHost.Texts);

		GUIHost.Click(LanguageManager.GetText("Settings"));
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));
		GUIHost.Click(LanguageManager.GetText("Game"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PadPauseSlowsTimeAndMutesAllButTheRadio()
	{
		GameRun.NewHome();
		Input.SetJoystickNames("DUALSHOCK 4 Wireless Controller");
		GameRun.StartToGame();
		Host.RunFrames(3);
		Assert.Equal(6f, Time.timeScale);
		AudioSource radio = Object.FindObjectOfType<RadioStation>().GetComponent<AudioSource>();

		Input.SetButton("joystick button 3 - 1", true);
		Host.RunFrames(1);
		Input.SetButton("joystick button 3 - 1", false);
		Host.RunFrames(1);
		Assert.True(GUINavegation.paused);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.Equal(a != radio, a.mute));
		Assert.Contains(LanguageManager.GetText("New Game"), GUIHost.Texts);

		Input.SetButton("joystick button 3 - 1", true);
		Host.RunFrames(1);
		Assert.False(GUINavegation.paused);
		Assert.Equal(6f, Time.timeScale);
		Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.mute);
		Assert.Empty(Host.errors);
	}

	// The panel's difficulty and language toggles that are on.
	static string[] TogglesOn()
	{
		return Object.FindObjectsOfType<Toggle>().Where(t => t.isOn && t.name.StartsWith("Button")).Select(t => t.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void VolumeAndLanguageChosenInSettingsShowAtOnceAndComeBackAtTheNextStart()
	{
		string home = GameRun.NewHome();
		Host.LoadScene("Settings");
		Host.RunFrames(1);
		GameObject.Find("SlideSoundsVolume").GetComponent<Slider>().value = 0.3f;
		GameObject.Find("ButtonFrench").GetComponent<Toggle>().isOn = true;
		GameObject.Find("ButtonAdvanced").GetComponent<Toggle>().isOn = true;
		Host.RunFrames(2);
		Assert.Equal(1, LanguageManager.loadedLang);
		Assert.Equal("Difficulté", GameObject.Find("TextDifficulty").GetComponent<Text>().text);
		Assert.Contains("Paramètres", GUIHost.Texts);
		Assert.Equal(new[] { "ButtonAdvanced", "ButtonFrench" }, TogglesOn());
		Application.Quit();

		// A new start in the same home (fresh statics, English loaded as at launch).
		GameRun.NewHome();
		Scenes.UseHome(home);
		Host.Reset();
		GameRun.StartToGame();
		Assert.Equal(0.3f, GUISettingss.volumeFX);
		Assert.Equal(1, LanguageManager.loadedLang);
		Host.RunFrames(1);
		Assert.Contains("Nouvelle partie", GUIHost.Texts);
		GUIHost.Click("Paramètres");
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));
		Host.RunFrames(1);
		Assert.Equal(0.3f, GameObject.Find("SlideSoundsVolume").GetComponent<Slider>().value);
		Assert.Equal("Difficulté", GameObject.Find("TextDifficulty").GetComponent<Text>().text);
		Assert.Equal(2, TogglesOn().Length);
		Assert.Contains("ButtonFrench", TogglesOn());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TerrainChosenOnTheSettingsScreenIsTheOneTheNextGameBuilds()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		// The second time, after the Game built it, the terrain is chosen again by a click on it.
		for (int game = 0; game < 2; game++)
		{
			OpenSettings();
			Choose(LanguageManager.GetText("Wood Track"));
			GUIHost.Click(LanguageManager.GetText("Game"));
			Assert.True(Scenes.RunUntilLoaded("Game", 1f));
			RunUntilRiding();
			Assert.Equal(3, GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainIndex());
		}
		Assert.Empty(Host.errors);
	}

	static void OpenSettings()
	{
		GUIHost.Click(LanguageManager.GetText("Settings"));
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));
	}

	// Clicks the screen's button or list entry with this text, and runs a frame.
	static void Choose(string text)
	{
		GUIHost.Click(text);
		Host.RunFrames(1);
	}

	[Fact]
	public void BikeAndRiderSteppedOnTheSettingsScreenTurnTheSpinnersAreSavedAndDressTheSpawnedBike()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		OpenSettings();
		// Player 1's buttons come first, each showing its choice (the helmet counts from 0, none): to bike 3 in style 2, rider 4
		// in style 3, helmet 2 in style 4.
		foreach ((string choice, int from, int to) in new[] { ("Bike", 1, 3), ("Bike Style", 1, 2), ("Rider", 1, 4), ("Rider Style", 1, 3), ("Helmet", 1, 2), ("Helmet Style", 1, 4) })
			for (int n = from; n < to; n++) Choose(LanguageManager.GetText(choice) + " " + n);
		Host.RunFrames(2);

		Transform motos = GameObject.Find("MotosStatic").transform, pilots = GameObject.Find("PilotsStatic").transform;
		Assert.Equal(180f, motos.localEulerAngles.y, 3);
		Assert.Equal(270f, pilots.localEulerAngles.y, 3);
		Assert.Equal("BikeStyle1", motos.Find("Moto3/Body").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("RiderStyle2", pilots.Find("Pilot4/Body").GetComponent<Renderer>().sharedMaterial.name);
		Assert.False(pilots.Find("Pilot4/Helmet1").gameObject.activeSelf);
		Assert.True(pilots.Find("Pilot4/Helmet2").gameObject.activeSelf);
		Assert.Equal("Helmet2Style3", pilots.Find("Pilot4/Helmet2").GetComponent<Renderer>().sharedMaterial.name);
		// Player 2's previews stand beside them, turned to player 2's bike and rider (2 each).
		Assert.Equal((90f, 90f), (GameObject.Find("MotosStatic2").transform.localEulerAngles.y, GameObject.Find("PilotsStatic2").transform.localEulerAngles.y));

		GUIHost.Click(LanguageManager.GetText("Game"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		Assert.Equal(new[] { 2, 1, 3, 2, 2, 3 }, new[] { "Bike1", "BikeStyle1", "Pilot1", "RiderStyle1", "Helmet1", "HelmetStyle1" }.Select(k => PlayerPrefs.GetInt(k)));
		RunUntilRiding();
		Assert.Equal("Bike2", GameObject.Find("Moto(Clone)/TRIAL").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("Pilot3", GameObject.Find("Moto(Clone)/Rider/Body").GetComponent<Renderer>().sharedMaterial.name);
		GameObject helmet = GameObject.Find("Moto(Clone)/Rider/Hips/Spine/Chest/Neck/Head/Helmet2");
		Assert.True(helmet.activeSelf);
		Assert.Equal("HelmetB4", helmet.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACustomTrackChosenOnTheScreenPlaysUntilThePaywallSendsTheLockedGameToAbout()
	{
		GameRun.NewHome();
		Track track = new Track("Bumpy_Hill", Track.CUSTOM_TYPE) { terrainIndex = 2, author = "Rider", imageData = new byte[0] };
		track.trackLine = Enumerable.Range(0, 60).Select(i => new Vector3(-1200f + 40f * i, 0f, 0f)).ToArray();
		track.SaveCustomTrack();
		GameRun.StartToGame();
		OpenSettings();
		Choose(LanguageManager.GetText("Custom Tracks"));
		Choose("Bumpy Hill");
		Assert.Equal((Track.CUSTOM_TYPE, 0, "Bumpy Hill"), (GUISettingss.trackType, GUISettingss.listIndex, GUISettingss.trackName));

		GUIHost.Click(LanguageManager.GetText("Game"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		RunUntilRiding().transform.position = new Vector3(100f, 0f, 0f);
		Assert.Equal(track.trackLine[59], GameObject.Find("EndPoint").transform.position);
		Assert.Equal(2, GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainIndex());
		Assert.True(Scenes.RunUntilLoaded("About", 2f));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GamepadButtonAndXRActionReachInputManagersAnswers()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		InputManager.vos = true;
		InputManager.SetPad();
		Gamepad pad = new Gamepad();
		InputSystem.AddDevice(pad);
		pad.buttonSouth.Press(true);
		pad.leftStick.Set(new Vector2(0.8f, 0f));
		Host.RunFrames(1);
		Assert.True(InputManager.GetButton("A", 1));
		Assert.True(InputManager.GetButtonDown("A", 1));
		Assert.Equal(0.8f, InputManager.GetAxis("LX", 1));

		InputManager.vos = false;
		InputManager.xri = true;
		InputManager.SetPad();
		Scenes.xrActions["IARtriggerButton"].Press(true);
		Scenes.xrActions["IARthumbstick"].SetValue(new Vector2(-0.9f, 0f));
		Host.RunFrames(1);
		Assert.True(InputManager.GetButtonDown("A", 1));
		Assert.True(InputManager.GetButton("DPL", 1));
		Assert.Empty(Host.errors);
	}

	// A Quest build (the Splash's PlayIntroSound with VR on and the Oculus store, on Android) started to Game.
	static void StartQuestBuild()
	{
		GameRun.NewHome();
		Scenes.vr = true;
		Scenes.store = AppStore.Oculus;
		Application.platform = RuntimePlatform.Android;
		GameRun.StartToGame();
		Assert.True(InputManager.xri);
	}

	// A controller button, or the stick pushed to x, held for a frame, then let go for a frame.
	static void Controller(string action, float x = 0f)
	{
		for (int held = 1; held >= 0; held--)
		{
			if (x != 0f) Scenes.xrActions[action].SetValue(new Vector2(x * held, 0f));
			else Scenes.xrActions[action].Press(held == 1);
			Host.RunFrames(1);
		}
	}

	[Fact]
	public void VRPlayerReplaysTheRunFromTheEndMenu()
	{
		StartQuestBuild();
		HudTests.WaitForCamera();
		HudTests.RideToEnd(2f);
		// The pointer on Replay, then the trigger presses it.
		Choose(LanguageManager.GetText("Replay"));
		Controller("IARtriggerButton");
		Host.RunFrames(10);
		Assert.True(Recorder.Instance.isPlayback);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void VRPlayerPausedInSettingsAndEditorSeesTheBarAndGoesBackToGameThroughIt()
	{
		StartQuestBuild();
		// Locked (the entitlement refuses), and heard through one listener.
		Host.RunFrames(1);
		Assert.False(UIAbout.unlocked);
		Assert.Single(Object.FindObjectsOfType<AudioListener>(), l => l.isActiveAndEnabled);
		// B pauses the Game; the stick steps the bar right to Settings and the trigger opens it.
		Controller("IARbuttonB");
		Controller("IARthumbstick", 0.9f);
		Controller("IARtriggerButton");
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));
		Host.RunFrames(2);

		// Paused, the Settings screen and then the Editor's draw the bar.
		Controller("IARbuttonB");
		Assert.True(GUINavegation.paused);
		Assert.Contains(LanguageManager.GetText("Editor"), GUIHost.Texts);
		Controller("IARthumbstick", 0.9f);
		Controller("IARtriggerButton");
		Assert.True(Scenes.RunUntilLoaded("Editor", 1f));
		Host.RunFrames(2);
		Controller("IARbuttonB");
		Assert.Contains(LanguageManager.GetText("About"), GUIHost.Texts);
		Controller("IARthumbstick", -0.9f);
		Controller("IARthumbstick", -0.9f);
		Controller("IARtriggerButton");
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PadFoundByNameDrivesTheBikeThroughInputManager()
	{
		GameRun.NewHome();
		Input.SetJoystickNames("DUALSHOCK 4 Wireless Controller");
		GameRun.StartToGame();
		Moto2 moto = RunUntilRiding();
		Assert.True(GUISettingss.gamePad);

		Input.SetButton("joystick button 2 - 1", true);
		Host.RunFrames(2);
		Assert.Equal(1, InputManager.ctrlID1);
		Assert.Equal(1f, moto.motorInput);

		// R2, a digital shoulder button on this pad: down in the frame it is pressed, neither while held, up when let go.
		Input.SetButton("joystick button 7 - 1", true);
		Assert.True(InputManager.GetButtonDown("SRB", 1) && !InputManager.GetButtonUp("SRB", 1));
		Host.RunFrames(1);
		Assert.False(InputManager.GetButtonDown("SRB", 1) || InputManager.GetButtonUp("SRB", 1));
		Input.SetButton("joystick button 7 - 1", false);
		Assert.True(InputManager.GetButtonUp("SRB", 1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithThreePadsEachPlayerGetsTheSlotOnWhichTheyPressed()
	{
		// A two-player game, as saved by an earlier run.
		GameRun.NewHome();
		PlayerPrefs.SetInt("GameMode", 1);
		Input.SetJoystickNames(Enumerable.Repeat("DUALSHOCK 4 Wireless Controller", 3).ToArray());
		GameRun.StartToGame();
		Assert.True(GUISettingss.multiplayer);
		// Player 1 presses X on the third pad, then player 2 on the first.
		foreach (string x in new[] { "joystick button 0 - 3", "joystick button 0 - 1" })
		{
			Input.SetButton(x, true);
			Host.RunFrames(2);
			Input.SetButton(x, false);
			Host.RunFrames(1);
		}
		Assert.True(InputManager.iDSet);
		Assert.Equal((3, 1), (InputManager.ctrlID1, InputManager.ctrlID2));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithNoPadConnectedTheKeyboardIsInCharge()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		Moto2 moto = RunUntilRiding();
		Assert.False(GUISettingss.ps3);

		Input.SetButton("joystick button 2 - 1", true);
		Input.SetKey(KeyCode.P, true);
		Host.RunFrames(2);
		Assert.False(InputManager.GetButton("B", 1));
		Assert.False(GUINavegation.paused);
		Assert.Equal(0f, moto.motorInput);

		Input.SetAxis("Acceleration", 1f);
		Host.RunFrames(2);
		Assert.Equal(1f, moto.motorInput);
	}

	// Runs the Game scene until player 1's bike is spawned and may move.
	static Moto2 RunUntilRiding()
	{
		for (int i = 0; i < 600 && !(GameObject.Find("Moto(Clone)") && GUISettingss.isCameraReady); i++) Host.RunFrames(1);
		Assert.NotNull(GameObject.Find("Moto(Clone)"));
		Assert.True(GUISettingss.isCameraReady);
		return GameObject.Find("Moto(Clone)").GetComponent<Moto2>();
	}

	[Fact]
	public void OutsideGameTheBarStaysDisabledWhileTheOnlineTrackIsNotLoaded()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		TrackDownloader.GetInstance().isTrackLoaded = false;
		GUIHost.Click(LanguageManager.GetText("Settings"));
		Assert.True(Scenes.RunUntilLoaded("Settings", 1f));

		GUIHost.Click(LanguageManager.GetText("Game"));
		Host.RunFrames(10);
		Assert.Equal("Settings", Active);
		Assert.Contains(LanguageManager.GetText("Game"), GUIHost.Texts);

		TrackDownloader.GetInstance().isTrackLoaded = true;
		GUIHost.Click(LanguageManager.GetText("Game"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
	}
}
