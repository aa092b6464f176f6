/*
 * Handles the camera permission prompt on iOS through a message callback; the screen is popped
 * whatever the answer is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class PleezKaliOS_Controller : MonoBehaviour
{
    [SerializeField] ElnoVik.UIStack.ParentUIStackManagerProxy _uiManager;


    public void OnOkayPressed()
    {
        // The callback is addressed by this GameObject's name and a method name string, so
        // renaming either breaks the reply.
        iOSCameraPermission.VerifyPermission(gameObject.name, "OnIOSPermisionCallback");
    }

    /// <summary>
    /// The permission counts as granted only when the string is exactly "true".
    /// </summary>
    void OnIOSPermisionCallback(string permissionWasGranted)
    {
        if (permissionWasGranted == "true")
            _uiManager.Pop();

        else
        {
            Debug.Log("Do nothing");
            _uiManager.Pop();
        }

    } 

}
