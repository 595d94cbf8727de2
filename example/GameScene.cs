// The Game scene: the level, the bike, the cameras and the screens of a run.
using UnityEngine;

public static partial class Scenes
{
	static void BuildGame()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		new GameObject("Tracks").AddComponent<TrackRepository>();

		GameObject manager = new GameObject("Manager");
		manager.AddComponent<AudioSource>();
		manager.AddComponent<LockControl>().koin = Sound("Koin", 1f);
	}
}
