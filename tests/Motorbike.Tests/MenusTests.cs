using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 14, 15 and 16: the navigation bar, pause and kept settings; the rider and bike choice; gamepads and VR.
public class MenusTests : IDisposable
{
	// The pads' and XR's state is static in the game: each test starts, and leaves it, as a run with neither.
	public MenusTests() { Dispose(); }

	public void Dispose()
	{
		InputManager.xri = InputManager.vos = InputManager.iDSet = false;
		InputManager.ctrlID1 = InputManager.ctrlID2 = 0;
		GUISettingss.gamePad = GUISettingss.ps3 = PlayIntroSound.gamepadConnected = false;
		foreach (InputAction action in Scenes.xrActions.Values) action.SetValue(0f);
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

	[Fact]
	public void SettingsSavedInOneRunComeBackAtTheNextStart()
	{
		GameRun.NewHome();
		Host.LoadScene("Settings");
		Host.RunFrames(1);
		GUISettingss.volumeFX = 0.3f;
		GUISettingss.bike[0] = 2;
		GUISettingss.helmetStyle[1] = 3;
		Application.Quit();

		GUISettingss.volumeFX = 1f;
		GUISettingss.bike[0] = GUISettingss.helmetStyle[1] = 0;
		Host.Reset();
		GameRun.StartToGame();
		Assert.Equal(0.3f, GUISettingss.volumeFX);
		Assert.Equal(2, GUISettingss.bike[0]);
		Assert.Equal(3, GUISettingss.helmetStyle[1]);
	}

	[Fact]
	public void SpinnerStepTurnsThePreviewAndRestylesIt()
	{
		GameRun.NewHome();
		GUISettingss.bike[0] = GUISettingss.bikeStyle[0] = GUISettingss.pilot[0] = GUISettingss.riderStyle[0] = GUISettingss.helmetStyle[0] = 0;
		GUISettingss.helmet[0] = 1;
		Host.LoadScene("Settings");
		Host.RunFrames(2);

		GUISettingss.bike[0] = 2;
		GUISettingss.bikeStyle[0] = 1;
		GUISettingss.pilot[0] = 3;
		GUISettingss.riderStyle[0] = 2;
		GUISettingss.helmet[0] = 2;
		GUISettingss.helmetStyle[0] = 3;
		Host.RunFrames(5);

		Transform motos = GameObject.Find("MotosStatic").transform, pilots = GameObject.Find("PilotsStatic").transform;
		Assert.Equal(180f, motos.localEulerAngles.y, 3);
		Assert.Equal(270f, pilots.localEulerAngles.y, 3);
		Assert.Equal("BikeStyle1", motos.Find("Moto3/Body").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("RiderStyle2", pilots.Find("Pilot4/Body").GetComponent<Renderer>().sharedMaterial.name);
		Assert.False(pilots.Find("Pilot4/Helmet1").gameObject.activeSelf);
		Assert.True(pilots.Find("Pilot4/Helmet2").gameObject.activeSelf);
		Assert.Equal("Helmet2Style3", pilots.Find("Pilot4/Helmet2").GetComponent<Renderer>().sharedMaterial.name);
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
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
	}
}
