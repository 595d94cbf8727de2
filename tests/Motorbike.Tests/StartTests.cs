/*
 * Runs the game's start from a fresh home folder and checks what it leaves behind: settings read
 * from PlayerPrefs, track files and lists, the licence message and the active scene. Each test
 * calls GameRun.NewHome first, and any prefs are written and saved before Host.Reset or
 * Host.LoadScene so the start can read them. Settings, licence flags and the platform are static,
 * so each test sets or restores the ones it depends on.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 1 and 2: the start through the Splash scene, and the licence and paywall.
public class StartTests
{
	[Fact]
	public void StartReadsSettingsCopiesTracksListsThemOfflineAndLoadsGame()
	{
		// The fresh home path is kept so the test can check that the track folder lies under it.
		string home = GameRun.NewHome();
		PlayerPrefs.SetFloat("VolumeBG", 0.25f);
		PlayerPrefs.SetString("Track", "01 - Basics_Bumps");
		PlayerPrefs.SetInt("Bike2", 3);
		// Two entries separated by a newline; the start keeps each as its own list item.
		PlayerPrefs.SetString("TrackTimes", "01 - Basics Bumps|42.5\nOther|10");
		PlayerPrefs.Save();
		Host.Reset();

		GameRun.StartToGame();

		Assert.Equal(0.25f, GUISettingss.volumeBG);
		Assert.Equal(3, GUISettingss.bike[1]);
		Assert.Equal(new object[] { "01 - Basics Bumps|42.5", "Other" + "|10" }, GUISettingss.trackTimeList.ToArray());
		// The bundled track is written with spaces turned into underscores, while the list below
		// shows the name with spaces.
		Assert.True(File.Exists(Path.Combine(new Track().GetDirectoryPath(), "01_-_Basics_Bumps.trk")));
		Assert.StartsWith(home, new Track().GetDirectoryPath());
		Assert.Equal(new[] { "01 - Basics Bumps", "02 - Basics Ramps" }, GUISettingss.trackList);
		Assert.Empty(GUISettingss.onlineTrackList);
		Assert.Empty(GUISettingss.customTrackList);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StoredLicenceCodeIsRefusedAndTheMessageSaysSo()
	{
		GameRun.NewHome();
		PlayerPrefs.SetString("Email", "rider@example.com");
		PlayerPrefs.SetString("KeyCode", "ABCD-EFGH-IJKL");
		PlayerPrefs.Save();
		Host.Reset();
		Host.LoadScene("Splash");
		Text message = Object.FindObjectOfType<PlayIntroSound>().textMessage;

		Host.RunSeconds(3f);

		Assert.False(UIAbout.unlocked);
		Assert.Equal(LanguageManager.GetText("IntroEmailKeyCode"), message.text);
		Assert.True(message.gameObject.activeSelf);
	}

	[Fact]
	public void LockControlLetsFreeTracksPlayAndSendsOthersToAbout()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		UIAbout.unlocked = false;
		UIAbout.koins = 0;
		GUISettingss.trackType = 0;

		GUISettingss.listIndex = 3;
		LockControl.check = true;
		Host.RunFrames(2);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);

		Host.LoadScene("Game");
		Host.RunFrames(1);
		// Index 3 stayed in Game, but index 12, with no licence and no koins, is sent to About.
		GUISettingss.listIndex = 12;
		LockControl.check = true;
		Host.RunFrames(2);
		Assert.Equal("About", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AConsoleBuildListsNoTrackFolderAndStillStartsToGame()
	{
		GameRun.NewHome();
		Application.platform = RuntimePlatform.PS3;
		try
		{
			GameRun.StartToGame();
			Assert.Empty(GUISettingss.trackList);
			Assert.Empty(GUISettingss.customTrackList);
		}
		finally
		{
			// The platform is static, so it is restored in finally to keep it from reaching later
			// tests.
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}
}
