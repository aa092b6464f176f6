// Stand-in for UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: a plain state machine
// the host builds (states with a length and an exit-time successor, trigger/bool transitions, animation
// events at normalized times, state behaviours), run by the frame loop with Unity's parameter rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only normalizedTime; Unity's AnimatorStateInfo also carries the state's hashes, its
    /// length, its loop flag and IsName.
    /// </summary>
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>
    /// Only OnStateEnter and OnStateExit are called here; Unity's StateMachineBehaviour also has
    /// OnStateUpdate, OnStateMove and OnStateIK.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private sealed class State
        {
            public string Name;
            public float Length;
            public string Next;
            public List<KeyValuePair<float, Action>> Events = new List<KeyValuePair<float, Action>>();
            public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
        }

        private sealed class Transition
        {
            public string From;
            public string Condition;
            public string To;
        }

        private List<State> states = new List<State>();
        private List<Transition> transitions = new List<Transition>();
        private State unnamedState = new State { Name = "", Length = 1f };
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private HashSet<string> triggers = new HashSet<string>();
        private State current;
        private float normalized;
        private bool entered;
        private State pendingPlay;
        private float pendingPlayTime;
        private int version;

        public float speed { get; set; } = 1f;

        private State DefaultState { get { return states.Count > 0 ? states[0] : unnamedState; } }
        private State Current { get { return current ?? DefaultState; } }

        // ---- host-facing construction of the state machine ----

        /// <summary>Adds a state; the first one added is the default. `next` is entered when normalizedTime reaches 1.</summary>
        public void AddState(string state, float length = 1f, string next = null)
        {
            states.Add(new State { Name = state, Length = length > 0f ? length : 1f, Next = next });
        }

        /// <summary>from null = any state; condition = a trigger name or "bool=true" / "bool=false".</summary>
        public void AddTransition(string from, string condition, string to)
        {
            transitions.Add(new Transition { From = from, Condition = condition, To = to });
        }

        /// <summary>An animation event: fires once each pass through the state when it reaches that normalized time.</summary>
        public void AddEvent(string state, float normalizedTime, Action action)
        {
            List<KeyValuePair<float, Action>> events = Find(state, true).Events;
            events.Add(new KeyValuePair<float, Action>(normalizedTime, action));
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            Find(state, true).Behaviours.Add(behaviour);
        }

        // ---- Unity API ----

        public void SetTrigger(string name) { if (Playing("SetTrigger")) triggers.Add(name); }
        public void ResetTrigger(string name) { if (Playing("ResetTrigger")) triggers.Remove(name); }
        public void SetBool(string name, bool value) { if (Playing("SetBool")) bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>Jumps to the state on the next update (normalizedTime: where to start in it).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!Playing("Play"))
            {
                return;
            }
            // The layer argument is ignored, and an unknown name gives null, which drops any
            // earlier pending Play without a message; Unity warns that the state could not be
            // found.
            pendingPlay = Find(stateName, false);
            pendingPlayTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>Back to the default state with cleared parameters.</summary>
        public void Rebind()
        {
            ResetState();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored, and only the current normalized time is filled in.
            return Info(normalized);
        }

        // ---- engine hooks ----

        internal override void EngineOnDisable()
        {
            ResetState();
        }

        internal override void EngineTick(float dt)
        {
            int v = version;
            if (!entered)
            {
                Enter(Current, 0f);
                if (v != version) return;
            }
            if (pendingPlay != null)
            {
                State s = pendingPlay;
                pendingPlay = null;
                ChangeState(s, pendingPlayTime);
                if (v != version) return;
            }
            Transition t = FindTransition();
            if (t != null)
            {
                State to = Find(t.To, false);
                if (to == null)
                {
                    Debug.LogError("Animator: no state " + t.To + " on " + name);
                }
                else
                {
                    // The change happens at once with no blending; a transition in Unity can have
                    // a duration during which the two states blend.
                    ChangeState(to, 0f);
                    if (v != version) return;
                }
            }
            State state = Current;
            float before = normalized;
            normalized += dt * speed / state.Length;
            foreach (KeyValuePair<float, Action> e in state.Events.ToArray())
            {
                if (e.Key > before && e.Key <= normalized)
                {
                    Fire(e.Value);
                    if (v != version) return;
                }
            }
            if (normalized >= 1f && state.Next != null)
            {
                State next = Find(state.Next, false);
                if (next != null)
                {
                    ChangeState(next, 0f);
                }
            }
        }

        // ---- internals ----

        private bool Playing(string what)
        {
            if (isActiveAndEnabled)
            {
                return true;
            }
            Debug.LogWarning("Animator." + what + ": Animator is not playing an AnimatorController (" + name + ")");
            return false;
        }

        private void ResetState()
        {
            version++;
            current = null;
            normalized = 0f;
            entered = false;
            pendingPlay = null;
            bools.Clear();
            triggers.Clear();
        }

        private State Find(string name, bool create)
        {
            foreach (State s in states)
            {
                if (s.Name == name)
                {
                    return s;
                }
            }
            if (!create)
            {
                return null;
            }
            if (states.Count == 0 && string.IsNullOrEmpty(name))
            {
                return unnamedState;
            }
            throw new ArgumentException("Animator has no state " + name + "; AddState it first");
        }

        private Transition FindTransition()
        {
            foreach (bool anyState in new[] { true, false })
            {
                foreach (Transition t in transitions)
                {
                    if ((t.From == null) != anyState || (!anyState && t.From != Current.Name))
                    {
                        continue;
                    }
                    int eq = t.Condition.IndexOf('=');
                    if (eq < 0)
                    {
                        if (triggers.Remove(t.Condition))
                        {
                            return t;
                        }
                    }
                    else if (GetBool(t.Condition.Substring(0, eq)) == (t.Condition.Substring(eq + 1) == "true")
                        && !(anyState && t.To == Current.Name))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        private void ChangeState(State to, float startTime)
        {
            int v = version;
            State from = Current;
            AnimatorStateInfo fromInfo = Info(normalized);
            foreach (StateMachineBehaviour b in from.Behaviours.ToArray())
            {
                b.OnStateExit(this, fromInfo, 0);
                if (v != version) return;
            }
            Enter(to, startTime);
        }

        private void Enter(State s, float startTime)
        {
            int v = version;
            current = s;
            normalized = startTime;
            entered = true;
            AnimatorStateInfo info = Info(startTime);
            foreach (StateMachineBehaviour b in s.Behaviours.ToArray())
            {
                b.OnStateEnter(this, info, 0);
                if (v != version) return;
            }
            foreach (KeyValuePair<float, Action> e in s.Events.ToArray())
            {
                if (e.Key <= 0f && startTime <= 0f)
                {
                    Fire(e.Value);
                    if (v != version) return;
                }
            }
        }

        private void Fire(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private AnimatorStateInfo Info(float time)
        {
            return new AnimatorStateInfo { normalizedTime = time };
        }
    }
}
