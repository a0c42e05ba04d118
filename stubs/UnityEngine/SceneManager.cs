// Stand-in for the Unity engine: SceneManager (scenes the host registered).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
	}
}
