// Stands in for Unity's engine: UnityEngine.GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool withTransform)
        {
            m_Name = name;
            if (withTransform) AttachComponent(new Transform());
            EngineLoop.roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (m_Transform?.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.ActivateTree(this);
            else if (was && !now) EngineLoop.DeactivateTree(this);
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t)
            {
                Transform old = m_Transform;
                if (old != null)
                {
                    t.CopyTransformFrom(old);
                    t.m_Parent = old.m_Parent;
                    t.m_Children.AddRange(old.m_Children);
                    foreach (Transform ch in t.m_Children) ch.m_Parent = t;
                    if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
                    m_Components.Remove(old);
                    old.m_Destroyed = true;
                }
                m_Transform = t;
                m_Components.Insert(0, t);
            }
            else m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform) && m_Transform is RectTransform) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(c);
            AttachComponent(c);
            if (activeInHierarchy) EngineLoop.ActivateComponent(c);
            return c;
        }

        internal IEnumerable<Component> Live() { return m_Components.Where(Alive).ToList(); }

        public Component GetComponent(Type type) { return Live().FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return Live().OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            // This walk returns components from inactive GameObjects too, unlike Unity's
            // GetComponentInParent without includeInactive, which skips inactive ones.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy) list.AddRange(t.m_GameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>Finds an active GameObject by name, or by a path "A/B/C" ("/A/B" = A is a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.m_Name == parts[i];
                }
                if (ok && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>())
                {
                    MethodInfo m = Messages.FindMessage(mb.GetType(), methodName, value != null);
                    if (m == null) continue;
                    received = true;
                    if (!Alive(mb)) continue;
                    object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                    Messages.Invoke(mb, m, args);
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + m_Name + ")");
        }
    }
}
