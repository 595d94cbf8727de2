// The online parts of the Game scene: the house-ad billboard and the radio ("Radio Station", which pause leaves unmuted; one across scenes: it is kept on load).
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildOnline(GameObject manager)
	{
		// The ad's image goes on the billboard's second material; a click on its collider opens the ad's link. It stands high behind
		// the start (every track starts at x -2000), where the camera sees it in front of the track's pieces as the run begins.
		GameObject billboard = new GameObject("Billboard");
		billboard.transform.position = new Vector3(-2100f, 300f, 700f);
		billboard.transform.localScale = new Vector3(320f, 160f, 1f);
		billboard.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		billboard.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
		billboard.AddComponent<BoxCollider>();
		billboard.AddComponent<AdLoader>();

		if (Object.FindObjectOfType<RadioStation>() == null)
		{
			GameObject radio = new GameObject("Radio Station");
			radio.AddComponent<AudioSource>().playOnAwake = false;
			radio.AddComponent<RadioStation>();
		}
	}
}
