/*
 * Bridges the language asset and PlayerPrefs: LoadLanguage restores the stored code into the
 * asset, and SaveLanguage stores the asset's current code.
 */
using UnityEngine;

public class LanguageChanger : MonoBehaviour
{
    [SerializeField]
    private LanguageScriptableObject _language;

    private const string LANG_KEY = "LANG";
    #region properties

    public string CURR_LANGUAGE{
        get { return _language.Language; }
    }

    #endregion

    #region methods

    public void LoadLanguage()
    {
        // With nothing saved under "LANG", the language becomes "es-mx".
        var lastInput = PlayerPrefs.GetString(LANG_KEY, "es-mx");
        ChangeLanguage(lastInput);
    }

    public void SaveLanguage()
    {
        PlayerPrefs.SetString(LANG_KEY, _language.Language);
        // Flushes to disk immediately rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public void ChangeLanguage(string newLanguage){
        _language.SetLanguage(newLanguage);
    }

    #endregion
}
