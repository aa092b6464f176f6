/*
 * Turns the accelerometer's z axis into one-shot tilt events: each frame the clamped reading is
 * compared with ±0.84 to fire a tilt and with ±0.35 to re-arm. readyForAction becomes true only
 * while the phone is flat during ShowingWord or OnTutorial, and both listeners clear it, so each
 * tilt reports once to GameplayManager.OnPhoneTilt until the phone returns flat.
 */
using UnityEngine;
using UnityEngine.Events;
using static Utilities;

public class AccelerometerHandler : ExpiringSingleton<AccelerometerHandler>
{
    [HideInInspector]
    public UnityEvent OnDeviceUp = new UnityEvent();
    [HideInInspector]
    public UnityEvent OnDeviceDown = new UnityEvent();
    public bool readyForAction = false;
    float finalAcceleration;
    private void Start()
    {
        // OnDeviceDown is wired to DefaultUpEvent, which reports true, and OnDeviceUp is wired to
        // DefaultDownEvent, which reports false.
        OnDeviceDown.AddListener(DefaultUpEvent);
        OnDeviceUp.AddListener(DefaultDownEvent);
    }
    void Update()
    {
        finalAcceleration = Input.acceleration.z;

        //phone is tilted down
        if (ClampedValue1(finalAcceleration) > 0.84f)
        {
            if (readyForAction)
                OnDeviceUp.Invoke();
        }//phone is tilted up
        else if (ClampedValue1(finalAcceleration) < -0.84f)
        {
            if (readyForAction)
                OnDeviceDown.Invoke();
        }//phone flat
        else if (ClampedValue1(finalAcceleration) > -0.35f && ClampedValue1(finalAcceleration) < 0.35f)
        {
            if (GameplayManager.Instance.gameState == GameState.ShowingWord || GameplayManager.Instance.gameState == GameState.OnTutorial)
                readyForAction = true;
        }
    }
    void DefaultUpEvent()
    {
        readyForAction = false;
        GameplayManager.Instance.OnPhoneTilt.Invoke(true);
        Debug.Log("tilt UP");
    }
    void DefaultDownEvent()
    {
        readyForAction = false;
        GameplayManager.Instance.OnPhoneTilt.Invoke(false);

        Debug.Log("Tilt Down");
    }
}
