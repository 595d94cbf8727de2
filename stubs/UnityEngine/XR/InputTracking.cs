// Stand-in of the Unity engine: XR head tracking, which is not there.
namespace UnityEngine.XR
{
	public static class InputTracking
	{
		public static void Recenter()
		{
		}
	}
}
