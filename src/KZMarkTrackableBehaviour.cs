/*
 * Opens a fact when Vuforia assigns a VuMark target to this object. If the trackable found by the
 * base class is a VuMarkBehaviour, Start registers callbacks on it. When a target is assigned, its
 * numeric instance ID is passed to the fact view. The found and lost overrides are empty, so the
 * base class's game event is not raised for VuMarks.
 */
using Vuforia;
using UnityEngine;

public class KZMarkTrackableBehaviour : KZTrackableBehaviour{

    [SerializeField]
    private FactViewController factView;

    private VuMarkBehaviour vumarkBehaviour;

    protected override void Start()
    {
        // The base Start must run first because it fills mTrackableBehaviour, which the type check
        // below reads.
        base.Start();

        if (mTrackableBehaviour is VuMarkBehaviour){
            vumarkBehaviour = (VuMarkBehaviour)mTrackableBehaviour;
            vumarkBehaviour.RegisterVuMarkTargetAssignedCallback(OnVuMarkTargetAssigned);
            vumarkBehaviour.RegisterVuMarkTargetLostCallback(OnVuMarkTargetLost);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    /// <summary>
    /// This empty override replaces the base version that raises eventTriggered, so detecting a
    /// VuMark raises no event.
    /// </summary>
    protected override void OnTrackingFound(){
    }

    protected override void OnTrackingLost(){
    }

    public void OnVuMarkTargetAssigned(){
        Debug.Log("<color=cyan>VuMarkBehaviour.OnVuMarkTargetAssigned() called.</color>");
        if (mTrackableBehaviour is VuMarkBehaviour){
            vumarkBehaviour = mTrackableBehaviour as VuMarkBehaviour;
            // VuMarkTarget can be null when the callback fires, so the ID is read only when a
            // target is present.
            if(vumarkBehaviour.VuMarkTarget != null){
                Debug.Log("<color=cyan>VuMark ID Tracked: </color>" + vumarkBehaviour.VuMarkTarget.InstanceId.NumericValue);
                // The numeric instance ID is cast to int and used as the fact identifier, e.g. a
                // mark with value 7 opens fact 7.
                factView.OpenFact((int)vumarkBehaviour.VuMarkTarget.InstanceId.NumericValue);
            }
        }
    }

    public void OnVuMarkTargetLost(){
        Debug.Log("<color=cyan>VuMarkBehaviour.OnVuMarkLost() called.</color>");
    }
}
