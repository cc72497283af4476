// Stand-in for UnityEngine.SceneManagement: scenes load through the builders the host registers in
// Engine.SceneBuilders, on the frame after the call (see Engine.PerformLoad).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data?.isLoaded ?? false;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects() => data?.roots.Where(g => g).ToArray() ?? new GameObject[0];
        public void GetRootGameObjects(List<GameObject> list) { list.Clear(); list.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, false);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, false);
        public static void LoadScene(int index) => Engine.RequestLoad(Engine.SceneBuilders.Keys.ElementAt(index), false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, true);
        public static AsyncOperation LoadSceneAsync(int index) => Engine.RequestLoad(Engine.SceneBuilders.Keys.ElementAt(index), true);

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => Safe(() => sceneLoaded?.Invoke(s, m));
        internal static void RaiseUnloaded(Scene s) => Safe(() => sceneUnloaded?.Invoke(s));
        internal static void RaiseActiveChanged(Scene a, Scene b) => Safe(() => activeSceneChanged?.Invoke(a, b));
        static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
