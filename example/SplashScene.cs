// The Splash scene: the intro with its sound and messages, the track copy, the track lists and the analytics.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildSplash()
	{
		MainCamera();

		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>().clip = Sound("Intro", 3f);
		PlayIntroSound playIntro = intro.AddComponent<PlayIntroSound>();
		playIntro.textMessage = new GameObject("TextMessage").AddComponent<Text>();
		playIntro.buttonDownload = new GameObject("ButtonDownload");
		new GameObject("Text").transform.SetParent(playIntro.buttonDownload.transform, false);
		playIntro.buttonDownload.transform.Find("Text").gameObject.AddComponent<Text>();
		playIntro.iapCheckout = intro.AddComponent<IAPCheckout>();
		playIntro.iapCheckout.enabled = false;
		playIntro.appStore = AppStore.Mobile;

		GameObject tracks = new GameObject("Tracks");
		tracks.AddComponent<Splash>().tracks = BuiltInTracks();
		tracks.GetComponent<Splash>().tracksPS3 = new TextAsset[0];
		tracks.AddComponent<TrackRepository>();
		tracks.AddComponent<TrackDownloader>();

		new GameObject("Analytiks").AddComponent<Analytiks>();
	}
}
