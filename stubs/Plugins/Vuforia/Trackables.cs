// Stands in for Vuforia's trackables: TrackableBehaviour, VuMarkBehaviour and their handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    /// <summary>A target the camera can see. The host reports what the camera sees with HostSetStatus.</summary>
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        [SerializeField] protected string mTrackableName = "";
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName => mTrackableName;

        public Status CurrentStatus { get; private set; } = Status.NO_POSE;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        /// <summary>True when the camera could see this target: the engine initialized, the camera on, this active.</summary>
        protected bool CameraSees()
        {
            bool on = VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.INITIALIZED
                && VuforiaBehaviour.Instance.enabled && isActiveAndEnabled;
            if (!on)
            {
                Debug.Log("Vuforia: camera off, " + name + " not tracked");
            }
            return on;
        }

        /// <summary>Host-facing: the tracking status changes; handlers hear (previous, new) if it differs.</summary>
        public void HostSetStatus(Status status)
        {
            Status previous = CurrentStatus;
            if (previous == status)
            {
                return;
            }
            CurrentStatus = status;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                handler.OnTrackableStateChanged(previous, status);
            }
        }
    }

    public class InstanceId
    {
        public ulong NumericValue { get; internal set; }
    }

    public class VuMarkTarget
    {
        public InstanceId InstanceId { get; internal set; }
    }

    /// <summary>A VuMark: a target whose instance id is decoded when seen.</summary>
    public class VuMarkBehaviour : TrackableBehaviour
    {
        readonly List<Action> assigned = new List<Action>();
        readonly List<Action> lost = new List<Action>();

        public VuMarkTarget VuMarkTarget { get; private set; }

        public void RegisterVuMarkTargetAssignedCallback(Action callback)
        {
            assigned.Add(callback);
        }

        public void RegisterVuMarkTargetLostCallback(Action callback)
        {
            lost.Add(callback);
        }

        /// <summary>
        /// Host-facing: the camera sees VuMark <paramref name="id"/> anew (one seen before is lost first): the
        /// target is assigned, target-assigned callbacks run, status becomes TRACKED. Returns false (nothing
        /// happens) when the camera is off.
        /// </summary>
        public bool HostSeeVuMark(long id)
        {
            if (!CameraSees())
            {
                return false;
            }
            HostLoseVuMark();
            VuMarkTarget = new VuMarkTarget { InstanceId = new InstanceId { NumericValue = (ulong)id } };
            foreach (Action callback in assigned.ToArray())
            {
                callback();
            }
            HostSetStatus(Status.TRACKED);
            return true;
        }

        /// <summary>Host-facing: the VuMark leaves the view: lost callbacks run, target cleared, status NO_POSE.</summary>
        public void HostLoseVuMark()
        {
            if (VuMarkTarget == null)
            {
                return;
            }
            foreach (Action callback in lost.ToArray())
            {
                callback();
            }
            VuMarkTarget = null;
            HostSetStatus(Status.NO_POSE);
        }
    }
}
