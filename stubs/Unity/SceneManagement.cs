// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by the host's registered
// builders at the next frame (see Engine).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class Scene
    {
        public string name { get; }
        public bool isLoaded { get; internal set; } = true;

        internal Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.sceneOps.Add(() => Engine.Load(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.sceneOps.Add(() => Engine.scenes.Where(s => s.name == sceneName).ToList().ForEach(Engine.Unload));
            // Returns an AsyncOperation even for a scene that is not loaded, where Unity returns
            // null.
            return new AsyncOperation();
        }

        public static Scene GetActiveScene()
        {
            return Engine.active;
        }
    }
}
