using System.Collections;
using UnityEngine;
using Vuforia;

/// <summary>
/// Starts the tracking engine on demand and keeps continuous autofocus on once the engine is
/// initialized and after each app resume.
/// </summary>
public class VuforiaInitializator : MonoBehaviour
{
    public bool _openOnStart;

    private bool mVuforiaStarted;

    void Start()
    {
        Application.targetFrameRate = 30;
        if(_openOnStart)
        {
            OnTryOpenCam();
        }
    }

    public void OnTryOpenCam()
    {
        // Cancels any earlier wait, so repeated calls leave only one coroutine polling the state.
        StopAllCoroutines();
        Debug.Log("TRY OPEN CAM");
        // Init is requested only from NOT_INITIALIZED; any other state goes straight to waiting.
        if (VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.NOT_INITIALIZED)
        {
            Debug.Log("Vuforia state: " + VuforiaRuntime.Instance.InitializationState);
            VuforiaRuntime.Instance.InitVuforia();
        }

        StartCoroutine(TurnOnCameraWhenReady());
    }

    void VuforiaErrorCallback()
    {

    }

    IEnumerator TurnOnCameraWhenReady()
    {
        VuforiaBehaviour.Instance.enabled = true;

        // Checks once per frame and never ends unless the state reaches INITIALIZED.
        while (VuforiaRuntime.Instance.InitializationState != VuforiaRuntime.InitState.INITIALIZED)
        {
            yield return new WaitForEndOfFrame();
            Debug.Log("Vuforia state: " + VuforiaRuntime.Instance.InitializationState);
        }

        // Set only after init, so the resume handler never touches the camera before then.
        mVuforiaStarted = true;

        SetAutofocus();
    }

    public void OnCloseCam()
    {
        // Cancels a wait still running, so it cannot mark the closed camera started.
        StopAllCoroutines();
        VuforiaBehaviour.Instance.enabled = false;

        mVuforiaStarted = false;
    }


    // EXTRA CODE TO GIVE A BETTER QUALITY IMAGE RECOGNITION

    void OnApplicationPause(bool pause)
    {
        if (!pause && mVuforiaStarted)
        {
            // This is done to mitigate an issue where some devices do not restore Autofocus on app resume
            SetAutofocus();
        }
    }

    private void SetAutofocus()
    {
        // trigger initial focus
        if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
        {
            Debug.Log("Autofocus set");
        }
        else
        {
            Debug.Log("this device doesn't support auto focus");
        }
    }
}
