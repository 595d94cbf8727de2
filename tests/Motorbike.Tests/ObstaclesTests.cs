using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Jobs 11 and 12: the obstacles a track places and the scenery of the Game scene, through the game's own scripts.
public class ObstaclesTests
{
	// Plays a custom track on the wooden terrain holding one of each moving piece (static, as built on columns), the named ones
	// at the given x, the others far ahead; the piece indexes are read from the Game scene's terrain list.
	static void PlayObstacles(Dictionary<string, float> placed)
	{
		GameRun.NewHome();
		GameRun.StartToGame();
		GameObject[] pieces = GameObject.Find("Terrains").GetComponent<TerrainControl>().GetTerrainObjects();
		Track track = new Track("Obstacles", Track.CUSTOM_TYPE) { terrainIndex = 3, author = "Rider", imageData = new byte[0] };
		track.trackLine = GUISettingss.currentTrackPoints = Enumerable.Range(0, 60).Select(i => new Vector3(-1200f + 40f * i, 0f, 0f)).ToArray();
		int n = 0;
		foreach (string name in Scenes.ObstaclePieces)
		{
			float x = placed.ContainsKey(name) ? placed[name] : 200f * n;
			track.obstacles.Add(new TrackObstacle(name + "-" + System.Array.FindIndex(pieces, p => p.name == name) + "-" + ++n, 3) { position = new[] { x, 20f, 0f }, isDynamic = false });
		}
		track.SaveCustomTrack();
		GUISettingss.firstTime = false;
		GUISettingss.trackName = "Obstacles";
		GUISettingss.trackType = Track.CUSTOM_TYPE;
		Host.LoadScene("Game");
		Host.RunFrames(1);
		for (int i = 0; i < 100 && !(GUISettingss.isPlayStarted && GUISettingss.isCameraReady); i++) Host.RunSeconds(0.1f);
		Assert.True(GUISettingss.isPlayStarted && GUISettingss.isCameraReady);
	}

	static T Piece<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().Single(c => c.GetComponentInParent<TrackElementControl>().name.StartsWith(name + "-"));
	}

	// The host's physics for the moving parts: each fixed step a body moves by its velocity, its joint stopping it at the ends of
	// its travel (local y), where the push against the stop is lost.
	static void Simulate(float seconds, System.Action each, params (Rigidbody body, float low, float high)[] parts)
	{
		for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
		{
			Host.RunFrames(1, Time.fixedDeltaTime / Time.timeScale);
			foreach ((Rigidbody body, float low, float high) in parts)
			{
				body.transform.position += body.velocity * Time.fixedDeltaTime;
				Vector3 local = body.transform.localPosition;
				if (local.y > low && local.y < high) continue;
				body.transform.localPosition = new Vector3(local.x, Mathf.Clamp(local.y, low, high), local.z);
				body.velocity = Vector3.zero;
			}
			each();
		}
	}

	[Fact]
	public void ObstaclesReactToTheBike()
	{
		// The bike waits at x -1300: the coil, spikes and bar beside it.
		PlayObstacles(new Dictionary<string, float> { { "Tesla", -1300f }, { "Spikes", -1300f }, { "ExplosiveBar", -1280f } });
		GameObject moto = GameObject.Find("Moto(Clone)");

		// A coil once charged switches off the engine of the bike in its range.
		Host.RunSeconds(0.5f);
		Assert.False(Moto2.engineOn);

		// Spikes puncture the tyre that enters them, and only that one: it shrinks and drags.
		SphereCollider front = moto.transform.Find("TRIAL/Manubrio/FrontWheel").GetComponent<SphereCollider>();
		CapsuleCollider rear = moto.transform.Find("TRIAL/RearWheel").GetComponent<CapsuleCollider>();
		float radius = front.radius;
		SpikesControl spikes = Piece<SpikesControl>("Spikes");
		spikes.SendMessage("OnTriggerEnter", front);
		Assert.True(Moto2.frontPopped);
		Assert.False(Moto2.rearPopped);
		Assert.Equal(radius * 0.85f, front.radius);
		Assert.Equal(500f, front.attachedRigidbody.angularDamping);
		spikes.SendMessage("OnTriggerEnter", rear);
		Assert.True(Moto2.rearPopped);
		Assert.Equal(radius * 0.8f, rear.radius);
		Assert.Equal(10f, rear.attachedRigidbody.angularDamping);

		// The guillotine falls to its bottom, waits and rises back to the top; the elevator rises to its top and holds there.
		Guillotine guillotine = Piece<Guillotine>("Guillotine");
		Elevator elevator = Piece<Elevator>("Elevator");
		bool bottom = false, backUp = false, top = false;
		Simulate(9f, () =>
		{
			bottom |= guillotine.transform.localPosition.y == -3.1f;
			backUp |= bottom && guillotine.transform.localPosition.y == 0f;
			top |= elevator.transform.localPosition.y == 6f;
		}, (guillotine.GetComponent<Rigidbody>(), -3.1f, 0f), (elevator.GetComponent<Rigidbody>(), 0f, 6f));
		Assert.True(bottom && backUp);
		Assert.True(top);

		// The lift, landed on, rises after its delay to its top, holds there, then sinks; landed on again while still up, it
		// rises again.
		Lift lift = Piece<Lift>("Lift");
		Collider load = new GameObject("Load").AddComponent<BoxCollider>();
		for (int landing = 0; landing < 2; landing++)
		{
			load.transform.position = lift.transform.position + Vector3.up;
			lift.SendMessage("OnCollisionEnter", new Collision(load, Vector3.zero));
			Simulate(landing == 0 ? 1.6f : 1.2f, () => { }, (lift.GetComponent<Rigidbody>(), 0f, 0.2f));
			Assert.InRange(lift.transform.localPosition.y, landing == 0 ? 0.1f : 0.2f, 0.2f);
		}

		// The bar blows up once both wheels touch it: it pushes the bodies in range away and crashes the rider.
		BarDetonator bar = Piece<BarDetonator>("ExplosiveBar");
		Rigidbody frame = moto.GetComponent<Rigidbody>();
		Vector3 before = frame.velocity;
		bar.SendMessage("OnCollisionEnter", new Collision(front, Vector3.zero));
		Assert.False(bar.GetComponent<Detonator>().exploded);
		bar.SendMessage("OnCollisionEnter", new Collision(rear, Vector3.zero));
		Assert.True(bar.GetComponent<Detonator>().exploded);
		Assert.True(frame.velocity.x < before.x);
		Assert.True(moto.GetComponentInChildren<RiderAnimControl>().isCrashed);
		Assert.False(bar.GetComponent<Renderer>().enabled);

		// A mine blown in the replay hides its parts as the live blast does.
		ElementDetonator mine = Piece<ElementDetonator>("Mine");
		GUISettingss.isOnReplay = true;
		Host.RunFrames(1);
		Renderer fuse = mine.transform.Find("Fuse").GetComponent<Renderer>();
		Assert.True(fuse.enabled);
		mine.SendMessage("OnTriggerEnter", front);
		GUISettingss.isOnReplay = false;
		Assert.True(mine.GetComponent<Detonator>().exploded);
		Assert.False(mine.GetComponent<Renderer>().enabled || fuse.enabled);

		// The mill's whir is pitched by the spin of its blades.
		Rigidbody blades = Piece<MillController>("Mill").GetComponent<Rigidbody>();
		blades.angularVelocity = new Vector3(0f, 0f, 2f);
		Host.RunFrames(1);
		Assert.Equal(2f, blades.transform.Find("Whir").GetComponent<AudioSource>().pitch);
		Host.RunSeconds(1f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CloudsWrapAndTheZeppelinTurnsAtItsEnds()
	{
		PlayObstacles(new Dictionary<string, float>());
		Transform cloud = GameObject.Find("Cloud1").transform;
		Transform zeppelin = GameObject.Find("Zeppelin(Clone)").transform;

		// A cloud drifts left, and past -25000 comes back at the far right.
		cloud.position = new Vector3(-24995f, cloud.position.y, cloud.position.z);
		Host.RunFrames(1);
		Assert.InRange(cloud.position.x, -24999f, -24996f);
		Host.RunFrames(3);
		Assert.InRange(cloud.position.x, 24990f, 25000f);

		// The zeppelin flies on along x until past 6000, then turns back toward 180 degrees.
		float x = zeppelin.position.x;
		Host.RunSeconds(1f);
		Assert.True(zeppelin.position.x > x);
		Assert.Equal(0f, zeppelin.eulerAngles.y, 3);
		zeppelin.position = new Vector3(6010f, zeppelin.position.y, zeppelin.position.z);
		Host.RunSeconds(2f);
		Assert.InRange(zeppelin.eulerAngles.y, 1f, 90f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShellReturnsTheOutputOfACommand()
	{
		Assert.Equal("obstacles\n", Shell.shell("echo", "obstacles"));
		// A command that also writes much to its error stream ends as well.
		Task<string> noisy = Task.Run(() => Shell.shell("sh", "-c \"head -c 200000 /dev/zero >&2; echo obstacles\""));
		Assert.True(noisy.Wait(20000));
		Assert.Equal("obstacles\n", noisy.Result);
	}
}
