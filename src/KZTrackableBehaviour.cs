/*
 * Base component that links a Vuforia trackable on the same GameObject to overridable found and
 * lost hooks. Start gets the TrackableBehaviour and registers this object as its handler, and
 * OnDestroy unregisters it. Each status change is sorted into found or lost. By default, found
 * raises a GameEvent and lost does nothing.
 */
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using Vuforia;

public class KZTrackableBehaviour : MonoBehaviour, ITrackableEventHandler{

    [SerializeField]
    private GameEvent eventTriggered;

    /// <summary>
    /// Null when the GameObject has no TrackableBehaviour; then no handler is registered and no
    /// status callbacks arrive.
    /// </summary>
    protected TrackableBehaviour mTrackableBehaviour;

    protected virtual void Start() {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour) {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    protected virtual void OnDestroy() {
        if (mTrackableBehaviour) {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(
    TrackableBehaviour.Status previousStatus,
    TrackableBehaviour.Status newStatus)   {
        // DETECTED, TRACKED and EXTENDED_TRACKED all count as found. Every other status ends in
        // OnTrackingLost. The middle branch differs from the last one only by its log line,
        // written for a TRACKED to NO_POSE change.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
            OnTrackingFound();
        } else if (previousStatus == TrackableBehaviour.Status.TRACKED &&
                   newStatus == TrackableBehaviour.Status.NO_POSE) {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
            OnTrackingLost();
        } else {
            OnTrackingLost();
        }
    }

    //**Methods for the user
    protected virtual void OnTrackingFound() {
        // eventTriggered must be set in the inspector, since it is dereferenced with no null
        // check.
        eventTriggered.Raise();
    }

    protected virtual void OnTrackingLost() {
        
    }
    
}
