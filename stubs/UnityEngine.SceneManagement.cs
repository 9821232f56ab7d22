// Stand-in for UnityEngine.SceneManagement: loads happen at the end of the frame (see Engine);
// scenes are the host's, in the prefab form under example/Scenes.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.BuildScenes[sceneBuildIndex], LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(sceneName, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.QueueUnload(sceneName);
            return new AsyncOperation();
        }
    }
}
