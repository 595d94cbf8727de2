using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// Points the web stand-in at the repository's stubs/server folder for the life of the object.
public sealed class OnlineServer : IDisposable
{
	public static readonly string Folder = Find();

	public OnlineServer(string folder = null) { WebHost.serverFolder = folder ?? Folder; }

	public void Dispose() { WebHost.serverFolder = null; }

	// A copy of the server's files in a new temp folder, for a test to change.
	public static string Copy()
	{
		string copy = Path.Combine(Path.GetTempPath(), "motorbike-server-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(Folder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return copy;
	}

	// Walks up from the test's folder (or, when built elsewhere, from this source file) to the folder holding Motorbike.sln.
	static string Find([CallerFilePath] string source = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "Motorbike.sln"))) return Path.Combine(dir.FullName, "stubs", "server");
		throw new DirectoryNotFoundException("No Motorbike.sln above " + AppContext.BaseDirectory);
	}
}

// Job 17: online tracks, best times and ratings, house ads, analytics and the radio, with the server folder set and without it.
public class OnlineTests
{
	static readonly string GameFolder = Path.Combine("Library", "Application Support", "quabeTix Games", "Motorbike");

	[Fact]
	public void TrackListArrivesIsKeptForOfflineUseAndAListedTrackDownloadsAndItsLevelBuilds()
	{
		string home = GameRun.NewHome();
		using (new OnlineServer())
		{
			GameRun.StartToGame();
			Assert.Equal(new[] { "Hill Climb" }, GUISettingss.onlineTrackList);
			Assert.Equal("Hill_Climb.trk|Motorbike", File.ReadAllText(Path.Combine(new Track().GetOfflineDirectoryPath(), "tracks.txt")));

			PlayOnlineTrack(GUISettingss.onlineTrackList[0]);
		}
		Assert.Equal("Game", Application.loadedLevelName);
		Track served = new Track("Hill_Climb", File.ReadAllBytes(Path.Combine(OnlineServer.Folder, "tracks.example", "Motorbike", "Tracks", "Hill_Climb.trk")));
		Assert.True(served.LoadOnlineTrack());
		Assert.True(GUISettingss.isTerrainLoaded);
		Assert.Equal(served.trackLine, GUISettingss.currentTrackPoints);

		GameRun.NewHome();
		Scenes.UseHome(home);
		GUISettingss.onlineTrackList = new string[0];
		GameRun.StartToGame();
		Assert.Equal(new[] { "Hill Climb" }, GUISettingss.onlineTrackList);
		Assert.Empty(Host.errors);
	}

	// On a system whose decimal separator is a comma (the saved best time is written as that system writes it).
	[Fact]
	public void BestTimeOfAllPlayersAndTheTracksRatingAreShownFromTheServersAnswers()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		GameRun.NewHome();
		PlayerPrefs.SetString("TrackTimes", "Hill Climb|" + 0.01f);
		PlayerPrefs.Save();
		Host.Reset();
		try
		{
			using (new OnlineServer())
			{
				GameRun.StartToGame();
				// Online tracks are for licensed players: the store answers the licence bought (this test's own call) and the About screen unlocks the game.
				Gley.EasyIAP.API.SetBoughtForTest(Gley.EasyIAP.ShopProductNames.License);
				Host.LoadScene("About");
				Host.RunFrames(1);
				Assert.True(UIAbout.unlocked);
				PlayOnlineTrack("Hill Climb");
				GameGUI gui = UnityEngine.Object.FindObjectOfType<GameGUI>();
				Assert.Equal(new[] { "FullStar", "FullStar", "FullStar", "HalfStar", "EmptyStar" }, gui.stars.Select(t => t.name));

				GameObject.Find("Moto(Clone)").transform.position = UnityEngine.Object.FindObjectOfType<EndSensor>().transform.position + new Vector3(100f, 0f, 0f);
				Host.RunSeconds(2f);
				Assert.Contains(GUIHost.Texts, t => t.EndsWith("\nAll Players Best: 00:42:50"));
				Assert.Contains("Rate this Track", GUIHost.Texts);

				GUIHost.Click("");
				Host.RunFrames(2);
				Assert.Equal(new[] { "FullStar", "FullStar", "FullStar", "FullStar", "EmptyStar" }, gui.stars.Select(t => t.name));
				Assert.DoesNotContain("Rate this Track", GUIHost.Texts);
				Assert.Contains("Hill Climb", GUISettingss.ratedTracks);
			}
			Assert.Empty(Host.errors);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			Gley.EasyIAP.API.ResetForTest();
			UIAbout.unlocked = false;
		}
	}

	// A pad player on an online track whose rating cannot be sent, or cannot be asked for: the end menu still leads on.
	[Fact]
	public void PadPlayerWhoseRatingRequestFailsStillReachesTheEndMenusButtons()
	{
		GameRun.NewHome();
		string server = OnlineServer.Copy();
		string ratings = Path.Combine(server, "www.tracks-server.example", "Motorbike");
		File.Delete(Path.Combine(ratings, "SetRating.php"));
		try
		{
			using (new OnlineServer(server))
			{
				GameRun.StartToGame();
				Gley.EasyIAP.API.SetBoughtForTest(Gley.EasyIAP.ShopProductNames.License);
				Host.LoadScene("About");
				Host.RunFrames(1);
				GUISettingss.ps3 = true;
				PlayOnlineTrack("Hill Climb");
				HudTests.WaitForCamera();
				HudTests.RideToEnd(1f);
				// A sends the rating chosen (five stars), which fails.
				Tap(down => Input.SetButton("Brake", down));
				File.Delete(Path.Combine(ratings, "GetRating.php"));
				NextTrackFromTheEndMenu();

				// The next track (the same, the list has one) cannot ask for its rating.
				HudTests.WaitForCamera();
				HudTests.RideToEnd(1f);
				NextTrackFromTheEndMenu();
			}
			Assert.Empty(Host.errors);
		}
		finally
		{
			GUISettingss.ps3 = false;
			Gley.EasyIAP.API.ResetForTest();
			UIAbout.unlocked = false;
		}
	}

	// A key or button held for a frame, then let go for a frame.
	static void Tap(Action<bool> set)
	{
		set(true);
		Host.RunFrames(1);
		set(false);
		Host.RunFrames(1);
	}

	// With a pad, A on the end menu's Next Track, where the focus stands, loads the next track.
	static void NextTrackFromTheEndMenu()
	{
		Tap(down => Input.SetButton("Brake", down));
		Host.RunSeconds(1f);
		Assert.False(GUISettingss.isEndReached);
	}

	// Loads Game with the online track chosen, as the track menu does, and runs until its level is built and the bike is ready
	// (before the rider moves on, when LockControl would check the licence).
	static void PlayOnlineTrack(string name)
	{
		GUISettingss.trackType = Track.ONLINE_TYPE;
		GUISettingss.trackName = name;
		Host.LoadScene("Game");
		Host.RunFrames(1);
		for (int i = 0; i < 60 * 20 && !GUISettingss.isCameraReady && Application.loadedLevelName == "Game"; i++) Host.RunFrames(1);
	}

	[Fact]
	public void AdImageIsShownAndCachedAndItsLinkOpensOnClick()
	{
		string home = GameRun.NewHome();
		using (new OnlineServer())
		{
			GameRun.StartToGame();
			Host.RunFrames(2);
		}
		GameObject billboard = GameObject.Find("Billboard");
		Assert.NotNull(billboard.GetComponent<Renderer>().materials[1].mainTexture);
		Assert.True(File.Exists(Path.Combine(home, GameFolder, "Ads", "ad1.jpg")));

		billboard.SendMessage("OnMouseDown");
		Assert.Equal(new[] { "https://www.motorbike-site.example/" }, Host.openedURLs);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnalyticsEventsAreQueuedOfflineAndSentWithTheDeviceReport()
	{
		string home = GameRun.NewHome();
		string queue = Path.Combine(home, GameFolder, "Logs", "EventAnalytics.txt");
		// A system in Korean (its dates year first, its clock 12-hour) and in India's zone (UTC+05:30).
		CultureInfo culture = CultureInfo.CurrentCulture;
		string zone = Environment.GetEnvironmentVariable("TZ");
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
			TimeZoneInfo.ClearCachedData();
			GameRun.StartToGame();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
		string[] fields = File.ReadAllText(queue).Split('|');
		Assert.Equal(new[] { "05:30:00", "Splash", "Start Game" }, fields.Skip(5).Take(3));
		DateTime logged = DateTime.ParseExact(fields[3] + " " + fields[4], "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		Assert.InRange(logged, DateTime.UtcNow.AddMinutes(320), DateTime.UtcNow.AddMinutes(340));
		Assert.Equal(0, PlayerPrefs.GetInt("AnalytiksDeviceReported"));

		GameRun.NewHome();
		Scenes.UseHome(home);
		using (new OnlineServer()) GameRun.StartToGame();
		Assert.False(File.Exists(queue));
		Assert.Equal(1, PlayerPrefs.GetInt("AnalytiksDeviceReported"));
		Assert.Empty(Host.errors);
	}

	// A session online (with the given server folder, or the stand-in's) in a new home until the radio has played the given number
	// of songs; the songs played, and the next start (offline, the same home) run until the radio plays or for 30 s.
	static List<string> RadioOnlineThenOffline(int songs, out string home, string server = null)
	{
		home = GameRun.NewHome();
		List<string> played = new List<string>();
		using (new OnlineServer(server))
		{
			GameRun.StartToGame();
			AudioSource radio = GameObject.Find("Radio Station").GetComponent<AudioSource>();
			for (int frame = 0; frame < 60 * 30 && played.Count < songs; frame++)
			{
				Host.RunFrames(1);
				if (radio.isPlaying && (played.Count == 0 || played[played.Count - 1] != radio.clip.name)) played.Add(radio.clip.name);
			}
		}
		Assert.Empty(Host.errors);

		GameRun.NewHome();
		Scenes.UseHome(home);
		GameRun.StartToGame();
		AudioSource offline = GameObject.Find("Radio Station").GetComponent<AudioSource>();
		for (int frame = 0; frame < 60 * 30 && !offline.isPlaying; frame++) Host.RunFrames(1);
		return played;
	}

	[Fact]
	public void RadioFetchesCachesAndPlaysTheListedSongsInTurnAndOfflineItPlaysTheCachedOnes()
	{
		List<string> played = RadioOnlineThenOffline(2, out string home);
		Assert.Equal(new[] { "1", "2" }, played.ToArray().OrderBy(s => s));
		foreach (string song in new[] { "1.mp3", "2.mp3", "songs.txt" })
			Assert.True(File.Exists(Path.Combine(home, GameFolder, "Songs", song)), song);
		Assert.True(GameObject.Find("Radio Station").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.errors);
	}

	// Runs until the radio has started the given number of songs, or for the given seconds; the number of songs started.
	static int RadioPlays(int songs, float seconds)
	{
		AudioSource radio = GameObject.Find("Radio Station").GetComponent<AudioSource>();
		int plays = 0;
		bool playing = radio.isPlaying;
		for (int frame = 0; frame < 60 * seconds && plays < songs; frame++)
		{
			Host.RunFrames(1);
			if (radio.isPlaying && !playing) plays++;
			playing = radio.isPlaying;
		}
		return plays;
	}

	// The list ends with a newline: the radio plays its two songs and goes on. A new start where the server has lost its songs: the
	// failed download is neither cached nor played, and the radio stops without failing.
	[Fact]
	public void RadioGoesOnPastAnEmptyLineOfTheListAndStopsWithoutFailingWhenASongCannotBeDownloaded()
	{
		string server = OnlineServer.Copy();
		string audio = Path.Combine(server, "media.example", "audio");
		File.AppendAllText(Path.Combine(audio, "motorbikesongs.txt"), "\n");
		GameRun.NewHome();
		using (new OnlineServer(server))
		{
			GameRun.StartToGame();
			Assert.Equal(3, RadioPlays(3, 30f));
			Assert.Empty(Host.errors);

			string home = GameRun.NewHome();
			Directory.Delete(Path.Combine(audio, "songs"), true);
			GameRun.StartToGame();
			Assert.Equal(0, RadioPlays(1, 20f));
			Assert.Equal(new[] { "songs.txt" }, Directory.GetFiles(Path.Combine(home, GameFolder, "Songs")).Select(Path.GetFileName));
		}
		Assert.Empty(Host.errors);
	}

	// The list has three songs and the session ended when two were cached: offline (the list's request fails, on a local network),
	// the radio plays those two and then starts them again.
	[Fact]
	public void RadioOfflinePlaysItsCachedSongsAgainWhenTheListHoldsMore()
	{
		string server = OnlineServer.Copy();
		string audio = Path.Combine(server, "media.example", "audio");
		File.Copy(Path.Combine(audio, "songs", "1.mp3"), Path.Combine(audio, "songs", "3.mp3"));
		File.AppendAllText(Path.Combine(audio, "motorbikesongs.txt"), "\n3,Song Three,2");
		RadioOnlineThenOffline(2, out string home, server);
		Assert.Equal(3, Directory.GetFiles(Path.Combine(home, GameFolder, "Songs")).Length);
		Assert.True(GameObject.Find("Radio Station").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(2, RadioPlays(2, 30f));
		Assert.Empty(Host.errors);
	}

	// One cached song is too few for the offline radio: it stays silent, without failing.
	[Fact]
	public void RadioOfflineWithOneCachedSongStaysSilent()
	{
		RadioOnlineThenOffline(1, out string home);
		Assert.Equal(2, Directory.GetFiles(Path.Combine(home, GameFolder, "Songs")).Length);
		Assert.False(GameObject.Find("Radio Station").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithoutTheServerEveryOnlineServiceStaysOfflineWithoutFailing()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		Host.RunSeconds(15f);
		Assert.Empty(GUISettingss.onlineTrackList);
		Assert.Null(GameObject.Find("Billboard").GetComponent<Renderer>().materials[1].mainTexture);
		AudioSource radio = GameObject.Find("Radio Station").GetComponent<AudioSource>();
		Assert.Null(radio.clip);

		PlayOnlineTrack("Hill Climb");
		Assert.True(TrackDownloader.GetInstance().errorLoading);
		Assert.Equal("Settings", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Empty(Host.errors);
	}
}
