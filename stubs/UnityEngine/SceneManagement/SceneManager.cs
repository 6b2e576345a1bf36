// Stand-in for UnityEngine.SceneManagement's SceneManager and Scene (Unity engine, not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Index;
        public string name => m_Index >= 0 ? SceneManager.s_Names[m_Index] : "";
        public int buildIndex => m_Index;

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (var g in Engine.s_Objects)
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null && g.m_Scene == m_Index) rootGameObjects.Add(g);
        }
    }

    // The host registers a builder per scene (build index = registration order). Loading a scene
    // at the end of the frame destroys the roots of the loaded scenes (not those kept with
    // DontDestroyOnLoad, nor prefabs) and runs the builder, then the new objects' Awake/OnEnable.
    public static class SceneManager
    {
        internal const int DontDestroyScene = -2, PrefabScene = -3;
        internal static readonly List<string> s_Names = new List<string>();
        static readonly List<System.Action> s_Builders = new List<System.Action>();
        static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        internal static int s_Active = -1;

        public static void Register(string name, System.Action build)
        {
            s_Names.Add(name);
            s_Builders.Add(build);
        }

        public static Scene GetActiveScene() => new Scene { m_Index = s_Active };

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, 0.9f);
        public static void LoadScene(int sceneBuildIndex) => Queue(sceneBuildIndex, 0.9f);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, 0f);

        static AsyncOperation LoadSceneAsync(string sceneName, float progress)
        {
            // Only an exact registered name is found, whereas Unity also accepts a scene's path.
            int index = s_Names.IndexOf(sceneName);
            if (index >= 0) return Queue(index, progress);
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        static AsyncOperation Queue(int index, float progress)
        {
            if (index < 0 || index >= s_Builders.Count)
            {
                Debug.LogError($"Scene with build index: {index} couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { m_Scene = index, progress = progress };
            s_Loads.Add(op);
            return op;
        }

        // An async load reaches 0.9 in three frames, then waits for allowSceneActivation.
        internal static void EndOfFrame()
        {
            foreach (var op in s_Loads.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (!op.allowSceneActivation) continue;
                s_Loads.Remove(op);
                foreach (var g in Engine.s_Objects.ToArray())
                    if (!g.m_Destroyed && g.m_Transform.m_Parent == null && g.m_Scene != DontDestroyScene && g.m_Scene != PrefabScene)
                        Engine.DestroyNow(g);
                s_Active = op.m_Scene;
                Engine.Build(s_Builders[op.m_Scene]);
                op.progress = 1f;
                op.isDone = true;
            }
        }
    }
}
