// Stand-in for UnityEngine.SceneManagement: scenes load through the builders the host registers in
// Engine.SceneBuilders, on the frame after the call (see Engine.PerformLoad).
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadSceneMode has only Single here, while Unity's enum also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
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
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName, true);

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => Safe(() => sceneLoaded?.Invoke(s, m));
        internal static void RaiseUnloaded(Scene s) => Safe(() => sceneUnloaded?.Invoke(s));
        internal static void RaiseActiveChanged(Scene a, Scene b) => Safe(() => activeSceneChanged?.Invoke(a, b));
        static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
