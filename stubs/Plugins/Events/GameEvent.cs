// Stands in for the Unite 2017 "ScriptableObject architecture" events (RoboRyanTron.Unite2017.Events): an event asset and its listener.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RoboRyanTron.Unite2017.Events
{
    /// <summary>An event asset; Raise calls its registered listeners, the last registered first.</summary>
    public class GameEvent : ScriptableObject
    {
        readonly List<GameEventListener> listeners = new List<GameEventListener>();

        public void Raise()
        {
            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                // A listener may unregister others while handling the event.
                if (i >= listeners.Count)
                {
                    continue;
                }
                GameEventListener listener = listeners[i];
                if (listener)
                {
                    listener.OnEventRaised();
                }
                else
                {
                    listeners.RemoveAt(i);
                }
            }
        }

        public void RegisterListener(GameEventListener listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void UnregisterListener(GameEventListener listener)
        {
            listeners.Remove(listener);
        }
    }

    /// <summary>Joins a GameEvent to a UnityEvent response while enabled.</summary>
    public class GameEventListener : MonoBehaviour
    {
        [SerializeField] private GameEvent gameEvent;
        public UnityEvent Response = new UnityEvent();
        bool listening;

        /// <summary>
        /// The event listened to. A property so that setting it after AddComponent (as a scene builder
        /// does, once OnEnable has run) still registers, as if it had been serialized.
        /// </summary>
        public GameEvent Event
        {
            get { return gameEvent; }
            set
            {
                if (listening && gameEvent != null)
                {
                    gameEvent.UnregisterListener(this);
                }
                gameEvent = value;
                if (listening && gameEvent != null)
                {
                    gameEvent.RegisterListener(this);
                }
            }
        }

        private void OnEnable()
        {
            listening = true;
            if (gameEvent != null)
            {
                gameEvent.RegisterListener(this);
            }
        }

        private void OnDisable()
        {
            listening = false;
            if (gameEvent != null)
            {
                gameEvent.UnregisterListener(this);
            }
        }

        public void OnEventRaised()
        {
            Response.Invoke();
        }
    }
}
