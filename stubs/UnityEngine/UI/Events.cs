// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0>
// (runtime listeners called in order; a throwing listener is logged and the rest still run).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d)
        {
            if (d != null)
            {
                listeners.Add(d);
            }
        }

        protected void RemoveDelegate(Delegate d)
        {
            listeners.RemoveAll(x => x.Equals(d));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls each listener of a snapshot in order, logging what one throws.</summary>
        protected void InvokeEach<TDelegate>(Action<TDelegate> call) where TDelegate : Delegate
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try
                {
                    call((TDelegate)d);
                }
                catch (Exception e)
                {
                    // Catching here lets the remaining listeners run and keeps the exception from
                    // reaching the caller of Invoke, whereas Unity's UnityEvent lets it propagate
                    // and skips the listeners after it.
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>A copy whose listeners bound to an Object are re-bound to remap(that object).</summary>
        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>();
            foreach (Delegate d in listeners)
            {
                copy.listeners.Add(RemapDelegate(d, remap));
            }
            return copy;
        }

        internal static Delegate RemapDelegate(Delegate d, Func<object, object> remap)
        {
            if (d == null)
            {
                return null;
            }
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                Delegate combined = null;
                foreach (Delegate part in parts)
                {
                    combined = Delegate.Combine(combined, RemapDelegate(part, remap));
                }
                return combined;
            }
            if (d.Target is Object target)
            {
                object mapped = remap(target);
                if (mapped != null && !ReferenceEquals(mapped, target))
                {
                    return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                }
            }
            return d;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
        public void Invoke() { InvokeEach<UnityAction>(a => a()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void Invoke(T0 arg0) { InvokeEach<UnityAction<T0>>(a => a(arg0)); }
    }
}
