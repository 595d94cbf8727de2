// The Game scene: the level, the bike, the cameras and the screens of a run.
using UnityEngine;

public static partial class Scenes
{
	static void BuildGame()
	{
		MainCamera();

		new GameObject("Tracks").AddComponent<TrackRepository>();

		GameObject manager = new GameObject("Manager");
		manager.AddComponent<AudioSource>();
		manager.AddComponent<LockControl>().koin = Sound("Koin", 1f);

		BuildLevel(manager);
		BuildRiding(manager);
		BuildHud(manager);
		BuildObstacles(manager);
		BuildOnline(manager);
		BuildMenus(manager);
	}

	// Each part of the scene is built in its own file.
	static partial void BuildLevel(GameObject manager);
	static partial void BuildRiding(GameObject manager);
	static partial void BuildHud(GameObject manager);
	static partial void BuildObstacles(GameObject manager);
	static partial void BuildOnline(GameObject manager);
	static partial void BuildMenus(GameObject manager);
}
