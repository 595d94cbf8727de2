// The game's own class: the store a build is published on.
public enum AppStore
{
	Mobile,
	Unlocked,
	Steam,
	Oculus,
	iOSAppStore,
	MacAppStore,
	Amazon,
	Google,
	WindowsStore
}
