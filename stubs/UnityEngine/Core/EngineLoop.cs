// Stands in for Unity's engine: the player loop (frames, messages, activation, deferred destruction) driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The host drives the game with Step/Run; Reset clears all engine state (for tests).</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Every Step advances Time.time and Time.deltaTime by exactly this amount whatever the
        /// wall-clock time, unlike Unity, which measures each frame's real duration.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.deltaTime = FrameTime;
            Time.time += Time.deltaTime;
            RunStarts();
            // Step sends no FixedUpdate message, unlike Unity's player loop, which calls
            // FixedUpdate on a fixed timestep before Update.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Live && mb.m_Started && Object.Alive(mb)) Messages.Send(mb, "Update");
            Coroutines.StepAll(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Live && mb.m_Started && Object.Alive(mb)) Messages.Send(mb, "LateUpdate");
            foreach (GameObject go in AllGameObjects())
            {
                foreach (Component c in go.m_Components.ToList())
                {
                    if (!Object.Alive(c) || !go.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                    try { c.EngineTick(Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            Coroutines.StepAll(true);
            for (int pass = 0; pass < 10; pass++)
            {
                var due = destroyQueue.Where(d => d.due <= Time.time + 1e-4f).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= Time.time + 1e-4f);
                foreach (var d in due) DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Runs ceil(seconds / FrameTime) frames.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Forgets every object (no messages), time, coroutines and host settings.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllGameObjects())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            foreach (ScriptableObject so in scriptables) so.m_Destroyed = true;
            roots.Clear();
            scriptables.Clear();
            destroyQueue.Clear();
            Coroutines.all.Clear();
            FrameCount = 0;
            Time.deltaTime = Time.time = 0f;
            PlayerPrefs.ClearCache();
            Application.ResetToDefaults();
            Screen.ResetToDefaults();
            Input.acceleration = Vector3.zero;
            Input.anyKeyDown = false;
            SceneManagement.SceneManager.ClearRegistry();
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_Awoken || !Object.Alive(mb) || !mb.m_GameObject.activeInHierarchy) continue;
                var m = Messages.FindMessage(mb.GetType(), message, arg != null);
                if (m != null) Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        internal static List<GameObject> AllGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in roots.ToList()) AddTree(g, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.m_Transform.m_Children.ToList()) AddTree(t.m_GameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> starting = Behaviours().Where(mb => mb.m_Live && !mb.m_Started).ToList();
                if (starting.Count == 0) return;
                foreach (MonoBehaviour mb in starting)
                {
                    if (mb.m_Started || !mb.m_Live || !Object.Alive(mb)) continue;
                    mb.m_Started = true;
                    if (Messages.Send(mb, "Start") is IEnumerator routine && Object.Alive(mb) && mb.gameObject.activeInHierarchy)
                        Coroutines.Start(mb, routine);
                }
            }
        }

        /// <summary>Delivers Awake/OnEnable down a hierarchy that just became active, in hierarchy order.</summary>
        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToList()) ActivateComponent(c);
            foreach (Transform t in go.m_Transform.m_Children.ToList())
                if (t.m_GameObject.activeInHierarchy) ActivateTree(t.m_GameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (!Object.Alive(c) || !c.m_GameObject.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour) Messages.Send(c, "Awake");
                if (!Object.Alive(c) || !c.m_GameObject.activeInHierarchy) return;
            }
            if (!(c is Behaviour b) || b.enabled) EnableComponent(c);
        }

        internal static void EnableComponent(Component c)
        {
            if (c.m_Live) return;
            c.m_Live = true;
            c.EngineOnEnable();
            if (c is MonoBehaviour) Messages.Send(c, "OnEnable");
        }

        internal static void DisableComponent(Component c)
        {
            if (!c.m_Live) return;
            c.m_Live = false;
            if (c is MonoBehaviour) Messages.Send(c, "OnDisable");
            c.EngineOnDisable();
        }

        /// <summary>Delivers OnDisable down a hierarchy that just became inactive and stops its coroutines.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToList())
            {
                DisableComponent(c);
                if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
            }
            foreach (Transform t in go.m_Transform.m_Children.ToList()) DeactivateTree(t.m_GameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        /// <summary>Destroys at once: OnDisable, then OnDestroy (for awoken scripts), then the object compares == null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    AddTree(go, tree);
                    foreach (GameObject g in tree) StopComponents(g.m_Components);
                    foreach (GameObject g in tree)
                        foreach (Component c in g.m_Components.ToList()) if (c.m_Awoken && c is MonoBehaviour) Messages.Send(c, "OnDestroy");
                    if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                    roots.Remove(go);
                    foreach (GameObject g in tree)
                    {
                        g.m_Destroyed = true;
                        foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    }
                    break;
                case Component c:
                    StopComponents(new List<Component> { c });
                    if (c.m_Awoken && c is MonoBehaviour) Messages.Send(c, "OnDestroy");
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    scriptables.Remove(so);
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void StopComponents(List<Component> components)
        {
            foreach (Component c in components.ToList())
            {
                DisableComponent(c);
                if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
            }
        }
    }
}
