/*
 * Tests of the replay: each test drives the game through Host, rides or teleports a bike, then
 * clicks Replay or Save Video and checks what is played back. RideThrough and Fireworks gather
 * what the live run shows, and the replay is then checked against it. Positions are matched in
 * order with a tolerance of one unit. Clip and firework lists record only changes, so repeated
 * frames are not counted twice. The two-player tests start from RidingTests.StartTwoPlayers, and
 * each test ends by asserting that Host logged no errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 9: the replay of a run (Recorder and the recorded parts) and its video export (VideoControl, quabeTixCapture).
public class ReplayTests
{
	// A run on the throttle, the bike put at the given x one after another, over the end.
	static List<string> RideThrough(float[] xs)
	{
		GameRun.StartToGame();
		HudTests.WaitForCamera();
		List<string> clips = new List<string>();
		Input.SetAxis("Acceleration", 1f);
		// Each stop runs 30 frames before the jump, so sounds are gathered from the start position
		// as well as from every x but the last.
		foreach (float x in xs)
		{
			for (int i = 0; i < 30; i++)
			{
				Host.RunFrames(1);
				AudioSource engine = HudTests.Moto().GetComponent<AudioSource>();
				// A clip name is added only when it differs from the last one kept, so the list is
				// the order of sound changes, not one entry per frame.
				if (engine.isPlaying && (clips.Count == 0 || clips.Last() != engine.clip.name)) clips.Add(engine.clip.name);
			}
			HudTests.Moto().transform.position = new Vector3(x, 0f, 0f);
		}
		Input.SetAxis("Acceleration", 0f);
		// After the throttle is released, 1.5 s are given for the end to register before
		// isEndReached is asserted.
		Host.RunSeconds(1.5f);
		Assert.True(GUISettingss.isEndReached);
		return clips;
	}

	[Fact]
	public void ReplayPlaysBackThePositionsAndSoundsOfTheRunInOrderAndPausesWithIt()
	{
		float[] xs = { -1500f, -700f, 100f, 900f, 1700f, 2200f };
		GameRun.NewHome();
		List<string> clips = RideThrough(xs);

		GUIHost.Click(LanguageManager.GetText("Replay"));
		List<float> seen = new List<float>();
		List<string> replayed = new List<string>();
		bool paused = false;
		for (int i = 0; i < 3000 && !Recorder.Instance.IsPlaybackEnded; i++)
		{
			Host.RunFrames(1);
			GameObject moto = HudTests.Moto();
			seen.Add(moto.transform.position.x);
			AudioSource engine = moto.GetComponent<AudioSource>();
			if (engine.isPlaying && (replayed.Count == 0 || replayed.Last() != engine.clip.name)) replayed.Add(engine.clip.name);
			// Pausing waits until the replayed bike reaches x ≥ 0, and happens once: the paused
			// flag stays true after the first pause.
			if (seen.Last() < 0f || Recorder.Instance.IsPause || paused) continue;

			// Paused halfway: the bike stops until Play.
			GUIHost.Click(LanguageManager.GetText("Pause"));
			Host.RunFrames(1);
			// The position is read one frame after Pause, so the comparison after 1 s sees only
			// movement made while paused.
			float x = moto.transform.position.x;
			Host.RunSeconds(1f);
			paused = Recorder.Instance.IsPause;
			Assert.True(paused);
			Assert.Equal(x, moto.transform.position.x);
			GUIHost.Click(LanguageManager.GetText("Play"));
		}
		Assert.True(paused && GUISettingss.isOnReplay && Recorder.Instance.IsPlaybackEnded);
		int at = 0;
		foreach (float x in xs)
		{
			// Each search starts at the previous match's index, so the xs must appear in this
			// order; for example, if -700 is found at index 40, then 100 is looked for from index
			// 40 on.
			at = seen.FindIndex(at, p => Mathf.Abs(p - x) < 1f);
			Assert.True(at >= 0, "the replay did not pass " + x + " in order");
		}
		Assert.NotEmpty(clips);
		// The replay may play more sounds after the recorded ones, so only its first clips.Count
		// names are compared.
		Assert.Equal(clips, replayed.Take(clips.Count));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InTheRaceTheGhostOfPlayerTwoMirrorsItsRecordedRiderInTheReplay()
	{
		RidingTests.StartTwoPlayers(2);
		Transform hips = GameObject.Find("Moto2/Rider2/Hips").transform, ghost = GameObject.Find("Moto_TRS(Clone)2/RiderGH2/Hips").transform;
		// The last stop is 200 past EndPoint, so player 2 finishes, and the test asserts that
		// player 2 is the winner.
		float[] xs = { -700f, 900f, GameObject.Find("EndPoint").transform.position.x + 200f };
		foreach (float x in xs)
		{
			Host.RunSeconds(0.5f);
			GameObject.Find("Moto2").transform.position = new Vector3(x, 0f, 0f);
		}
		Host.RunSeconds(1.5f);
		Assert.True(GUISettingss.isEndReached && EndSensor.winner == 2);

		GUIHost.Click(LanguageManager.GetText("Replay"));
		List<float> seen = new List<float>();
		for (int i = 0; i < 3000 && !Recorder.Instance.IsPlaybackEnded; i++)
		{
			Host.RunFrames(1);
			Assert.Equal(hips.position, ghost.position);
			seen.Add(ghost.position.x);
		}
		int at = 0;
		foreach (float x in xs)
		{
			at = seen.FindIndex(at, p => Mathf.Abs(p - x) < 1f);
			Assert.True(at >= 0, "the ghost did not pass " + x + " in order");
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SaveVideoInTheEndMenuWritesTheReplayToTheDesktopWithTheFramesItWasGiven()
	{
		string file = Path.Combine(GameRun.NewHome(), "Desktop", "Motorbike.avi");
		RideThrough(new[] { 2200f });

		GUIHost.Click(LanguageManager.GetText("Save Video"));
		Host.RunFrames(1);
		int frames = 0;
		for (int i = 0; i < 3000 && VideoControl.saveVideo; i++)
		{
			Host.RunFrames(1);
			// This holds the capture count from the last frame while saveVideo was still set, and
			// the file's "frames:" line must equal it.
			frames = quabeTixCapture.frameCount;
		}
		Assert.True(Recorder.Instance.IsPlaybackEnded);
		Assert.InRange(frames, 10, 1000);
		Assert.Contains("frames: " + frames + "\n", File.ReadAllText(file));
		Assert.Contains(LanguageManager.GetText("Next Track"), GUIHost.Texts);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InTheRaceAFallAsSoonAsTheBikeIsBackLeavesItsGhostWithoutAnError()
	{
		RidingTests.StartTwoPlayers(2);
		// Player 2 ejects (the eject button) twice, the second time as soon as the bike is back.
		for (int fall = 0; fall < 2; fall++)
		{
			RiderAnimControl.eject = true;
			// Each fall waits up to 100 frames for Moto2 to go and then for it to return, so the
			// second eject comes on the frame the bike is back.
			for (int i = 0; i < 100 && GameObject.Find("Moto2") != null; i++) Host.RunFrames(1);
			for (int i = 0; i < 100 && GameObject.Find("Moto2") == null; i++) Host.RunFrames(1);
		}
		Assert.Empty(Host.errors);
	}

	// The fireworks whose burst starts in the next seconds, in order.
	static List<string> Fireworks(float seconds)
	{
		List<string> seen = new List<string>();
		// Fireworks already bursting are marked as known, so only bursts that start within the
		// window are listed.
		HashSet<FireworkControl> known = new HashSet<FireworkControl>(Object.FindObjectsOfType<FireworkControl>().Where(f => f.GetComponent<ParticleSystem>().isPlaying));
		for (float t = 0f; t < seconds; t += Time.deltaTime)
		{
			Host.RunFrames(1);
			foreach (FireworkControl firework in Object.FindObjectsOfType<FireworkControl>())
				if (firework.GetComponent<ParticleSystem>().isPlaying && known.Add(firework)) seen.Add(firework.name.Replace("Simple", "Complete"));
		}
		return seen;
	}

	[Fact]
	public void TheFireworksOfAFlipGoOffInTheReplayOfTheSameKindsInTheSameOrder()
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		HudTests.WaitForCamera();
		// A fixed seed makes Unity's random sequence the same on every run of this test.
		Random.InitState(7);
		// Both wheels off the ground, the bike turns a whole way over forward: the flip sets off its fireworks.
		GameObject moto = HudTests.Moto();
		Collider ground = GameObject.Find("Terrains/ColliderContainer").GetComponentInChildren<Collider>();
		foreach (string wheel in new[] { "Moto(Clone)/TRIAL/RearWheel", "Moto(Clone)/TRIAL/Manubrio/FrontWheel" })
			GameObject.Find(wheel).SendMessage("OnCollisionExit", new Collision(ground, Vector3.zero));
		// The rotation goes 10° a frame for 36 frames, up to 360°, with both wheels in the air.
		for (int angle = 10; angle <= 360; angle += 10)
		{
			moto.transform.rotation = Quaternion.Euler(0f, 0f, angle);
			moto.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 1f);
			Host.RunFrames(1);
		}
		List<string> fired = Fireworks(8f);
		Assert.Equal(2, fired.Distinct().Count());
		HudTests.RideToEnd(0f);

		GUIHost.Click(LanguageManager.GetText("Replay"));
		Assert.Equal(fired, Fireworks(20f));
		Assert.Empty(Host.errors);
	}
}
