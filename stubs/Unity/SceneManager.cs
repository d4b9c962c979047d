// Stand-in for Unity's SceneManagement: a scene is a name with a builder that the host registers;
// LoadScene destroys the objects of the scene that is open (not those kept with DontDestroyOnLoad)
// at the end of the frame, then builds the new one and wakes its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name; } }
        public static bool operator ==(Scene a, Scene b) { return a._name == b._name; }
        public static bool operator !=(Scene a, Scene b) { return a._name != b._name; }
        public override bool Equals(object o) { return o is Scene s && s._name == _name; }
        public override int GetHashCode() { return _name == null ? 0 : _name.GetHashCode(); }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        private static Scene active = new Scene("Untitled");
        private static Scene? loading;
        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad");
        internal static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Registers the code that builds the scene of that name (the host's part).</summary>
        public static void Register(string name, Action build)
        {
            builders.RemoveAll(kv => kv.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int BuildIndex(string name) { return builders.FindIndex(kv => kv.Key == name); }

        internal static Scene LoadingOrActiveScene { get { return loading ?? active; } }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            if (BuildIndex(sceneName) < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
            pending = sceneName;
        }

        /// <summary>Run by EngineLoop at the end of the frame in which a scene was asked for.</summary>
        internal static void LoadPending()
        {
            string name = pending;
            pending = null;
            EngineLoop.DestroyScene(active);
            Scene scene = new Scene(name);
            loading = scene;
            active = scene;
            Time.timeSinceLevelLoad = 0f;
            try
            {
                using (EngineLoop.Building())
                    builders[BuildIndex(name)].Value();
            }
            finally
            {
                loading = null;
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene("Untitled");
            pending = null;
        }
    }
}
