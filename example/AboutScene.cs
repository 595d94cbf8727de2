// The About scene: the purchase and licence screen.
using UnityEngine;

public static partial class Scenes
{
	static void BuildAbout()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}
}
