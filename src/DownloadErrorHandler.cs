/*
 * Routes a shared download error to UI events: PlayNow reads the static DataLoadError to pick
 * which callback event fires. The other public methods fire visual events or ask
 * LocalizationManager to retry.
 */
using UnityEngine;
using UnityEngine.Events;
using Localization.Core;
using Localization.Data;

public class DownloadErrorHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so one error value is shared by every handler; this class only reads it.
    /// </summary>
    public static DataLoadError dataLoadError;
    public DataLoadError datLoadEr;
    [Tooltip("Only set visual elements, dont set actual function callbacks")]
    public UnityEvent onError = new UnityEvent();
    [Tooltip("Only set visual elements, dont set actual function callbacks")]
    public UnityEvent onDefault = new UnityEvent();
    [Space(8)]
    [Header("Play Now Callback")]
    [Space(4)]
    public UnityEvent onUnknownError = new UnityEvent();
    public UnityEvent onUnavailableLanguage = new UnityEvent();
    public UnityEvent onDataPatchFailed = new UnityEvent();
    
    void Update()
    {
        // Copied each frame so the current error shows in the instance field datLoadEr in the
        // Inspector.
        datLoadEr = dataLoadError;
    }

    public void TriggerVisualError(){
        Debug.Log("ASDasd");
        onError.Invoke();
    }

    public void TryingToDownload()
    {
        Debug.Log("ASDasd222");
        onDefault.Invoke();
    }

    public void RetryBtn()
    {
        LocalizationManager.Instance.Retry();
    }

    public void PlayNow()
    {
        // Any error value without a case below fires no event.
        switch (dataLoadError)
        {
            case DataLoadError.Unknown:
            Debug.LogError("Unknown download error");
            onUnknownError.Invoke();
            break;
            case DataLoadError.NoInternetConnection:
            onUnavailableLanguage.Invoke();
            break;
            case DataLoadError.DataPatchFailed:
            onDataPatchFailed.Invoke();
            break;
        }
    }
}
