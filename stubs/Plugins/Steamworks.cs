// Stand-in of Steamworks: the Steam client is not running, so Init fails and no app is owned.
namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}
	}

	public static class SteamAPI
	{
		public static bool Init()
		{
			return false;
		}
	}

	public static class SteamApps
	{
		public static bool BIsSubscribedApp(AppId_t appID)
		{
			return false;
		}
	}
}
