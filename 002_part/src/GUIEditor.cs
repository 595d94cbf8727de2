// The game's own class: state shared by the track editor's scripts.
public static class GUIEditor
{
	public static int numOfObjects = 0;
	public static int objLen = 0;
	public static int focus = 0;
	public static bool showInstructions = false;
	public static bool restart = false;
}
