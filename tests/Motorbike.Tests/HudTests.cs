using System.Linq;
using UnityEngine;
using Xunit;

// Job 8: the finish and the HUD (EndSensor, GameGUI, LevelControl.RestartLevel, FPS), through the Game scene.
public class HudTests
{
	public static GameObject Moto() { return GameObject.Find("Moto(Clone)"); }

	// Runs until the game's camera has reached the bike and the clock runs.
	public static void WaitForCamera()
	{
		Host.RunSeconds(0.1f);
		// The bike gets at most 200 steps of 0.1 s, which is 20 s of game time, before the test
		// fails.
		for (int i = 0; i < 200 && !GUISettingss.isCameraReady; i++) Host.RunSeconds(0.1f);
		Assert.True(GUISettingss.isCameraReady, "the camera never got ready");
	}

	// Rides for the given seconds, then puts the bike past the end sensor.
	public static void RideToEnd(float seconds)
	{
		Host.RunSeconds(seconds);
		// The bike is moved 200 units past EndPoint along x. It does not ride there.
		Moto().transform.position = GameObject.Find("EndPoint").transform.position + new Vector3(200f, 0f, 0f);
		Host.RunSeconds(1.5f);
		Assert.True(GUISettingss.isEndReached);
	}

	static string Completed() { return LanguageManager.GetText("Track Completed") + "\n"; }

	static float BestTime()
	{
		// Each entry in trackTimeList reads "name|time". Single fails if the current track has no
		// saved time or has more than one.
		string entry = (string)GUISettingss.trackTimeList.Single(t => ((string)t).StartsWith(GUISettingss.trackName + "|"));
		return float.Parse(entry.Split('|')[1]);
	}

	static GameGUI Gui() { return Object.FindObjectOfType<GameGUI>(); }

	[Fact]
	public void PassingTheEndShowsTheEndMenuWithItsTimeAndTheBestSurvivesANewStart()
	{
		string home = GameRun.NewHome();
		GameRun.StartToGame();
		WaitForCamera();
		// The first text the HUD draws is the running clock.
		Assert.Contains(LanguageManager.GetText("Time:") + " ", GUIHost.Texts.First());
		Assert.Contains(GUIHost.Texts, t => t.EndsWith(" FPS") && float.Parse(t.Split(' ')[0]) > 0f);

		RideToEnd(2f);

		float best = BestTime();
		// The ride lasted 2 s. The range leaves room for the time spent waiting on the camera and
		// the sensor.
		Assert.InRange(best, 1f, 10f);
		Assert.Contains(Completed() + LanguageManager.GetText("Best Time") + " " + Gui().FormatTime(best), GUIHost.Texts);
		Assert.Contains(LanguageManager.GetText("Time:") + " " + Gui().FormatTime(best), GUIHost.Texts);
		foreach (string button in new[] { "Restart", "Replay", "Next Track" }) Assert.Contains(LanguageManager.GetText(button), GUIHost.Texts);
		Assert.False(Recorder.Instance.IsRecording);

		// Quit, then a new start in the same home (a fresh engine and launch statics): the saved best time shows.
		Application.Quit();
		GameRun.NewHome();
		Scenes.UseHome(home);
		Host.Reset();
		GameRun.StartToGame();
		Host.RunSeconds(1f);
		Assert.Equal(best, BestTime());
		Assert.Contains(LanguageManager.GetText("Best:") + " " + Gui().FormatTime(best), GUIHost.Texts);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void NextTrackLoadsTheNextTrackOfTheListAndWrapsAtItsEndWhereTheFirstBestTimeShows()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		// The loop below needs exactly two tracks, so that the second Next Track wraps back to
		// index 0.
		Assert.Equal(2, GUISettingss.trackList.Length);
		float first = 0f;
		foreach (int next in new[] { 1, 0 })
		{
			WaitForCamera();
			RideToEnd(1f);
			// The first track's best time is kept so that it can be checked after the wrap.
			if (next == 1) first = BestTime();
			LevelControl level = Object.FindObjectOfType<LevelControl>();
			GUIHost.Click(LanguageManager.GetText("Next Track"));
			Host.RunSeconds(1f);
			// A destroyed object compares equal to null, which proves the scene was reloaded.
			Assert.True(level == null);
			Assert.Equal(next, GUISettingss.listIndex);
			Assert.Equal(GUISettingss.trackList[next], GUISettingss.trackName);
			Assert.False(GUISettingss.isEndReached);
			Assert.Contains(GUISettingss.trackList[next], GUIHost.Texts);
		}
		WaitForCamera();
		// A fresh load puts the bike before StartPoint on x.
		Assert.True(Moto().transform.position.x < GameObject.Find("StartPoint").transform.position.x);
		Assert.Contains(LanguageManager.GetText("Best:") + " " + Gui().FormatTime(first), GUIHost.Texts);
		Assert.Empty(Host.errors);
	}

	// In VR the HUD draws into its texture: with the new-version window up (a custom track with a piece that this version lacks),
	// the HUD's pass still ends by giving the render target back.
	[Fact]
	public void VRHudGivesBackTheRenderTargetWhileTheNewVersionWindowShows()
	{
		GameRun.NewHome();
		Track track = new Track("Newer", Track.CUSTOM_TYPE) { terrainIndex = 2, author = "Rider", imageData = new byte[0] };
		// There are 60 points, 40 apart, running along x from -1200 to 1160.
		track.trackLine = GUISettingss.currentTrackPoints = Enumerable.Range(0, 60).Select(i => new Vector3(-1200f + 40f * i, 0f, 0f)).ToArray();
		track.obstacles.Add(new TrackObstacle("Mill-99-1", 2) { position = new float[] { 0f, 20f, 0f } });
		track.SaveCustomTrack();
		Scenes.vr = true;
		try
		{
			GameRun.StartToGame();
			GUISettingss.trackName = "Newer";
			GUISettingss.trackType = Track.CUSTOM_TYPE;
			Host.LoadScene("Game");
			Host.RunSeconds(1f);
			Assert.True(GUISettingss.isTrackOfNewVersion);
			Assert.Contains(LanguageManager.GetText("Please Update"), GUIHost.Texts);
			// No render texture may be left active once the HUD has drawn.
			Assert.Null(RenderTexture.active);
			Assert.Empty(Host.errors);
		}
		finally
		{
			// Scenes.vr is static, so it is reset even when the test fails, to keep the other
			// tests out of VR.
			Scenes.vr = false;
		}
	}

	[Fact]
	public void RestartClearsTheEndStateAndASlowerTimeDoesNotReplaceTheBest()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		WaitForCamera();
		RideToEnd(1f);
		float best = BestTime();

		GUIHost.Click(LanguageManager.GetText("Restart"));
		Host.RunSeconds(1f);
		Assert.False(GUISettingss.isEndReached);
		Assert.DoesNotContain(GUIHost.Texts, t => t.StartsWith(Completed()));
		// Restart must leave exactly one bike, not a second one next to the old one.
		Assert.Single(Object.FindObjectsOfType<Moto2>());
		Assert.True(Moto().transform.position.x < GameObject.Find("StartPoint").transform.position.x);
		WaitForCamera();
		Assert.True(Recorder.Instance.IsRecording);

		// A 3 s ride after the 1 s one gives a slower time, which must not replace the best.
		RideToEnd(3f);
		Assert.Contains(Completed(), GUIHost.Texts);
		Assert.Equal(best, BestTime());
		Assert.Contains(LanguageManager.GetText("Best:") + " " + Gui().FormatTime(best), GUIHost.Texts);
		Assert.Empty(Host.errors);
	}
}
