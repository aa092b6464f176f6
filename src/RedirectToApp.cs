/*
 * Opens an installed Android app by package ID, or opens its store URL when no launch intent is
 * found.
 */
using UnityEngine;

public class RedirectToApp : MonoBehaviour
{
    [SerializeField] string androidStoreURL;
    [SerializeField] string androidBundleID;
    [SerializeField] string iOSURL;
    [SerializeField] string iOSScheme;

    public void OpenMainApp()
    {
        Debug.Log("Opening main app");

        AndroidOpenURL(androidStoreURL, androidBundleID);
    }

    /// <summary>
    /// Goes through Unity's current activity to reach the Android package manager; each Java object
    /// obtained is disposed at the end to release its native reference.
    /// </summary>
    void AndroidOpenURL(string storeURL, string packageName)
    {
        bool exception = false;
        // Fetch the native PackageManager class
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        // Check if the app is installed
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        }
        catch (System.Exception)
        {
            exception = true;
        }

        // A thrown lookup and a null intent both count as not installed, so either one sends the
        // user to the store URL.
        if (exception || launchIntent == null)
        {
            // Attempt to Open the Store
            Application.OpenURL(storeURL);
        }
        else
        {
            // Open the app
            currentActivity.Call("startActivity", launchIntent);
        }

        unityPlayer.Dispose();
        currentActivity.Dispose();
        packageManager.Dispose();
        // launchIntent stays null when the lookup threw or found nothing, so it is disposed only
        // when one was returned.
        if (launchIntent != null)
        {
            launchIntent.Dispose();
        }
    }

    void iOSOpenURL(string storeURL, string appscheme)
    {
        Debug.Log("EDITOR");
        Application.OpenURL(storeURL);
    }
}
