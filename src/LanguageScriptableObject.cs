/*
 * Holds the current language code as a shared asset. The field starts at "es-mx", while the
 * default that ReturnToDefaultLanguage restores and IsDefault checks for is "en".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LanguageData", menuName = "KZData/LanguageData")]
public class LanguageScriptableObject : ScriptableObject
{
    private const string DEFAULT_LANGUAGE = "en";

    [SerializeField]
    private string language = "es-mx";
    public string Language => language;

    public void SetLanguage(string newLanguage){
        // Any string is accepted as is, with no check against known codes.
        language=newLanguage;
    }

    public void ReturnToDefaultLanguage()
    {
        language = DEFAULT_LANGUAGE;
    }

    public bool IsDefault()
    {
        return language == DEFAULT_LANGUAGE;
    }
}
