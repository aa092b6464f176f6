/*
 * Closes the camera permission prompt on Android after asking for camera access; the screen is
 * popped whether access was granted or denied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PleezKalAndroid_Controller : MonoBehaviour
{
    [SerializeField] ElnoVik.UIStack.ParentUIStackManagerProxy _uiManager;

    public void OnOkayPressed()
    {

        // The result is checked straight after the request returns, as a Granted/other value.
        AndroidRuntimePermissions.Permission cameraPermissionRequestResult = AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");
        if (cameraPermissionRequestResult == AndroidRuntimePermissions.Permission.Granted)
            OnAndroidPermission(true);
        else
            OnAndroidPermission(false);

    }

    /// <summary>
    /// Both branches pop the screen, so a denial only adds a log line.
    /// </summary>
    void OnAndroidPermission(bool granted)
    {
        if (granted)
        {
            _uiManager.Pop();
        }
        else
        {
            Debug.Log("Do nothing");
            _uiManager.Pop();
        }
    }

}
