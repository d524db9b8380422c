// Engine stand-in for Unity's SceneManagement: scenes are built by name by the start's scene definitions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        static int nextHandle = 1;
        internal static readonly Scene dontDestroyOnLoad = new Scene("DontDestroyOnLoad");
        readonly string sceneName;
        public int handle { get; }
        internal Scene(string name) { sceneName = name; handle = nextHandle++; }
        public string name => sceneName;
        public bool IsValid() => handle != 0;
        public GameObject[] GetRootGameObjects() { var h = handle; return GameObject.all.Where(g => !g.destroyed && g.transform.parent == null && g.scene.handle == h).ToArray(); }
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        // The start sets the function that builds a scene's objects.
        public static Action<string> builder;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        // The scene being built while its definition runs; objects made then wait for the scene's activation.
        public static Scene? loadingScene { get; internal set; }
        static Scene active;
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode));

        // Loads the scenes asked for since the last frame (Unity loads them at the frame's end).
        public static void LoadPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode) = pending[0];
                pending.RemoveAt(0);
                Load(name, mode);
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (builder == null) throw new InvalidOperationException("No scene builder set");
            var old = active;
            if (mode == LoadSceneMode.Single)
            {
                // As in Unity, every object of the old scene is disabled before any is destroyed.
                var roots = GameObject.all.Where(g => !g.destroyed && g.transform.parent == null && g.scene.handle != Scene.dontDestroyOnLoad.handle).ToArray();
                foreach (var g in roots.SelectMany(r => r.SelfAndDescendants()).Where(g => g.activeInHierarchy).ToArray()) g.ActiveChanged(false);
                foreach (var g in roots) g.DestroyNow();
                if (old.IsValid()) sceneUnloaded?.Invoke(old);
            }
            var scene = new Scene(name);
            loadingScene = scene;
            try { builder(name); }
            finally { loadingScene = null; }
            if (mode == LoadSceneMode.Single) { active = scene; activeSceneChanged?.Invoke(old, scene); }
            foreach (var g in GameObject.all.Where(g => g.scene == scene).ToArray())
                if (!g.destroyed && g.activeInHierarchy) g.ActiveChanged(true);
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset() { pending.Clear(); active = default; loadingScene = null; sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
