using UnityEngine;

public class NativeBridge : MonoBehaviour
{
    [SerializeField]
    private LanguageScriptableObject _language;

    private AndroidJavaObject currentActivity;

    /// <summary>
    /// Reads the language that the Android host passed in the launching intent's "arguments" extra.
    /// This only works on an Android player.
    /// </summary>
    private void Awake()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
        // Check the value of hasExtra containing a key called "arguments".
        bool hasExtra = intent.Call<bool>("hasExtra", "arguments");
        // If everything is OK, start processing the arguments.
        if (hasExtra)
        {
            Debug.Log("Call Extra");
            AndroidJavaObject extras = intent.Call<AndroidJavaObject>("getExtras");
            string language = extras.Call<string>("getString", "arguments");

            _language.SetLanguage(language);
        }
    }

    /// <summary>
    /// Called by the android host request a language change
    /// </summary>	
    public void RequestLanguage()
    {
        UnityRequestLanguage();
    }
    /// <summary>
    /// Hands the stored language back through CatchLanguage, which sets the same value again.
    /// </summary>
    public void UnityRequestLanguage()
    {
        Debug.Log("El lenguaje ya se debió haber cachado en Awake "+_language.Language);
        CatchLanguage(_language.Language);
    }

    /// <summary>
    /// Called from host to close the content
    /// </summary>	
    public void RequestExit()
    {
        UnityRequestExit();
    }
    public void UnityRequestExit()
    {
        Application.Quit();
    }

    public void CatchLanguage(string newLanguage)
    {
        _language.SetLanguage(newLanguage);
    }



}
