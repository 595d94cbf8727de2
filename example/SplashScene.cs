// The Splash scene: the intro with its flight, sound and messages, the track copy, the track lists and the analytics.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The build, as the Splash's PlayIntroSound is set in the inspector for it: the desktop's by default; a Quest build is VR with the
	// Oculus store, a visionOS build VR with the iOS App Store.
	public static AppStore store = AppStore.Mobile;
	public static bool vr = false;

	static void BuildSplash()
	{
		// The intro: the camera flies along a random path around the logos, the cubes and letters burst, the floor mirrors the logo.
		RandomCamera flight = MainCamera().AddComponent<RandomCamera>();
		flight.center = new GameObject("Center").transform;
		flight._target = new GameObject("Target").transform;
		flight.quabetixLogo = Solid("QuabetixLogo", null).transform;
		flight.quabetixLogo.position = new Vector3(0f, 1.48f, 0f);
		flight.gameLogo = Solid("GameLogo", null).transform;
		flight.gameLogo.position = new Vector3(0f, 0.48f, 0f);
		flight.quabetix = flight.quabetixLogo;
		flight.cubes = new GameObject("Cubes").transform;
		flight.games = new GameObject("Games").transform;
		foreach (Transform group in new[] { flight.cubes, flight.games })
			for (int i = 0; i < 4; i++)
				Solid(group.name + i, group).AddComponent<Rigidbody>().isKinematic = true;
		Solid("LogoReflection", null).AddComponent<Mirror>().original = flight.quabetixLogo;

		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>().clip = Sound("Intro", 3f);
		PlayIntroSound playIntro = intro.AddComponent<PlayIntroSound>();
		playIntro.textMessage = new GameObject("TextMessage").AddComponent<Text>();
		playIntro.buttonDownload = new GameObject("ButtonDownload");
		new GameObject("Text").transform.SetParent(playIntro.buttonDownload.transform, false);
		playIntro.buttonDownload.transform.Find("Text").gameObject.AddComponent<Text>();
		playIntro.iapCheckout = intro.AddComponent<IAPCheckout>();
		playIntro.iapCheckout.enabled = false;
		playIntro.appStore = store;
		playIntro.VR = vr;

		GameObject tracks = new GameObject("Tracks");
		tracks.AddComponent<Splash>().tracks = BuiltInTracks();
		tracks.GetComponent<Splash>().tracksPS3 = new TextAsset[0];
		tracks.AddComponent<TrackRepository>();
		tracks.AddComponent<TrackDownloader>();

		new GameObject("Analytiks").AddComponent<Analytiks>();
	}
}
