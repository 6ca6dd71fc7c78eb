// Stand-in for Unity's SceneManager and Scene: a scene change destroys the objects of the scene it leaves
// (not those under DontDestroyOnLoad) and builds the next one from the start's scene list.
using System.Linq;
using EngineStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        readonly string sceneName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            sceneName = name;
        }

        public string name { get { return sceneName; } }
        public int buildIndex { get { return Host.SceneIndex(sceneName); } }
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            var h = handle;
            return Host.LiveObjects.OfType<GameObject>().Where(g => g.transform.parent == null && g.sceneOf.handle == h && !g.isAsset).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Fixed at 1 here; Unity counts all loaded scenes, more than one after additive loads.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        public static Scene GetActiveScene() { return Host.ActiveScene; }

        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }

        /// <summary>
        /// The mode is ignored here; in Unity, Additive keeps the open scene loaded beside the new
        /// one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.RequestScene(sceneName); }

        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(Host.SceneName(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.RequestSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Host.RequestSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Host.RequestSceneAsync(Host.SceneName(sceneBuildIndex)); }
    }
}
