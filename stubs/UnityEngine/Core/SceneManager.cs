// Stands in for Unity's engine: UnityEngine.SceneManagement (scenes are build actions the host registers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(AsyncOperation op, string name)> pending = new List<(AsyncOperation, string)>();

        /// <summary>Host: the action that builds the named scene.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad (at once), then builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName ?? "", out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in EngineLoop.roots.ToList()) if (!root.m_DontDestroy) EngineLoop.DestroyNow(root);
            build();
        }

        /// <summary>The load happens at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((op, sceneName));
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var p in pending.ToList())
            {
                pending.Remove(p);
                LoadScene(p.name);
                p.op.isDone = true;
            }
        }

        internal static void ClearRegistry()
        {
            scenes.Clear();
            pending.Clear();
        }
    }
}
