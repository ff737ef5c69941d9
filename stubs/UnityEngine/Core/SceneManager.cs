// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): the engine can't run here; scenes are built in code by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        /// <summary>The order in which the host registered the scene's builder (-1 for none).</summary>
        public int buildIndex { get; }
        public override string ToString() => name;
    }

    /// <summary>
    /// Scene loading. A scene is whatever its builder (registered by the host) creates. LoadScene
    /// takes effect at the end of the current frame, or at the start of the next Step when called
    /// between frames: every root GameObject not marked DontDestroyOnLoad is destroyed, the builder
    /// runs, then sceneLoaded is raised.
    /// </summary>
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        static Scene active = new Scene("", -1);
        static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host-side: the code that creates the objects of the scene with this name.</summary>
        public static void RegisterSceneBuilder(string name, Action build)
        {
            int i = builders.FindIndex(b => b.name == name);
            if (i >= 0) builders[i] = (name, build); else builders.Add((name, build));
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (builders.FindIndex(b => b.name == sceneName) < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pending = sceneName;
        }

        internal static void ProcessPendingLoad()
        {
            while (pending != null)
            {
                string name = pending;
                pending = null;
                int index = builders.FindIndex(b => b.name == name);
                foreach (GameObject go in EngineLoop.SceneObjects())
                    if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad) EngineLoop.DestroyNow(go);
                active = new Scene(name, index);
                builders[index].build?.Invoke();
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            }
        }

        internal static void Reset(bool clearBuilders)
        {
            pending = null;
            active = new Scene("", -1);
            if (clearBuilders) builders.Clear();
        }
    }
}
