// Stand-in for the Unity engine's SceneManager: scenes are not files here; the host registers one
// builder per scene (by build index and name), and loading a scene destroys the loaded objects and
// runs the builder, at the start of the next frame as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_Scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int buildIndex { get { return m_Handle; } }
        public string name { get { return SceneManager.NameOf(m_Handle); } }
        public bool isLoaded { get { return m_Handle == SceneManager.s_LoadedHandle; } }
        public bool IsValid() { return m_Handle >= 0; }
        public int handle { get { return m_Handle; } }
    }

    public static class SceneManager
    {
        internal static int s_LoadedHandle = -1;
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        static readonly Dictionary<int, Action> s_Builders = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();

        public static int sceneCount { get { return s_LoadedHandle < 0 ? 0 : 1; } }
        public static int sceneCountInBuildSettings { get { return s_Builders.Count; } }

        /// <summary>Host: registers the code that builds a scene's objects.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Names[buildIndex] = name;
            s_Builders[buildIndex] = build;
        }

        internal static string NameOf(int handle) { return s_Names.TryGetValue(handle, out string n) ? n : ""; }

        static int IndexOf(string sceneName)
        {
            foreach (KeyValuePair<int, string> pair in s_Names)
                if (pair.Value == sceneName) return pair.Key;
            throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static Scene GetActiveScene() { return new Scene(s_LoadedHandle); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!s_Builders.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build settings");
            s_Loading.Add(new AsyncOperation { m_Scene = sceneBuildIndex, progress = 0.9f });
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(IndexOf(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!s_Builders.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build settings");
            AsyncOperation op = new AsyncOperation { m_Scene = sceneBuildIndex };
            s_Loading.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(IndexOf(sceneName), mode); }

        /// <summary>Runs at the start of each frame: loading moves on a tenth a frame up to 0.9, where it
        /// waits for allowSceneActivation; then the scene is built.</summary>
        internal static void Update()
        {
            if (s_Loading.Count == 0) return;
            AsyncOperation op = s_Loading[0];
            if (op.progress < 0.9f)
            {
                op.progress = Mathf.Min(0.9f, op.progress + 0.1f);
                if (op.progress > 0.89f) op.progress = 0.9f;
                return;
            }
            if (!op.allowSceneActivation) return;
            s_Loading.RemoveAt(0);
            Load(op.m_Scene);
            op.Complete();
        }

        /// <summary>Host and tests: builds a scene at once (the start, or a test's own scene).</summary>
        public static void Load(int buildIndex)
        {
            Engine.UnloadScene();
            s_LoadedHandle = buildIndex;
            List<GameObject> roots = new List<GameObject>();
            using (Engine.DeferActivation())
            {
                int before = GameObject.s_All.Count;
                s_Builders[buildIndex]();
                for (int i = before; i < GameObject.s_All.Count; i++)
                    if (GameObject.s_All[i].transform.parent == null) roots.Add(GameObject.s_All[i]);
            }
            Time.LevelLoaded();
            foreach (GameObject root in roots)
                if (root) root.RefreshActivation();
        }
    }
}
