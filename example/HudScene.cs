// The HUD and replay parts of the Game scene: GameGUI (timer, best time, end menu), the FPS readout, the replay's parts.
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildHud(GameObject manager)
	{
		GameObject hud = new GameObject("GUI");
		GameGUI gui = hud.AddComponent<GameGUI>();
		gui.timerStyleHD = new GUIStyle();
		gui.timerStyle2HD = new GUIStyle();
		gui.trackStyleHD = new GUIStyle();
		gui.messageSTyle = new GUIStyle();
		gui.messageSTylePS3 = new GUIStyle();
		gui.messageBlackPS3 = new GUIStyle();
		gui.emptystar = new Texture2D(8, 8) { name = "EmptyStar" };
		gui.halfstar = new Texture2D(8, 8) { name = "HalfStar" };
		gui.fullstar = new Texture2D(8, 8) { name = "FullStar" };
		gui.emptystarY = gui.emptystar;
		gui.halfstarY = gui.halfstar;
		gui.fullstarY = gui.fullstar;
		gui.stars = new Texture2D[] { gui.emptystar, gui.emptystar, gui.emptystar, gui.emptystar, gui.emptystar };
		gui.capturedGUI = new RenderTexture(1024, 1024, 24);

		new GameObject("FPS").AddComponent<FPS>();

		// The end gate's EndSensor plays the end sound from the gate's own source.
		GameObject endGoal = GameObject.Find("Terrains").GetComponent<TerrainControl>().enderPoint;
		if (endGoal.GetComponent<AudioSource>() == null) endGoal.AddComponent<AudioSource>();

		// The replay's video export (started by VideoControl.saveVideo).
		hud.AddComponent<VideoControl>();
	}
}
