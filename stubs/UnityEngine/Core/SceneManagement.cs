// Stand-in of the Unity engine: scenes, loaded by the player loop from the builders the host registered.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string m_name;
		readonly int m_index;
		internal Scene(string name, int index) { m_name = name; m_index = index; }
		public string name { get { return m_name; } }
		public int buildIndex { get { return m_index; } }
		public override string ToString() { return m_name; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Host.s_active; }
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Host.RequestLoad(sceneName, Host.SceneIndex(sceneName), mode); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			string n = Host.SceneName(sceneBuildIndex);
			if (n == null) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return; }
			Host.RequestLoad(n, sceneBuildIndex, mode);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Host.RequestLoadAsync(sceneName, Host.SceneIndex(sceneName), mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			string n = Host.SceneName(sceneBuildIndex);
			if (n == null) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return null; }
			return Host.RequestLoadAsync(n, sceneBuildIndex, mode);
		}
	}
}
