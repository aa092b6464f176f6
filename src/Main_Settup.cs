/*
 * On awake, locks the screen to landscape-left, loads and then saves the language setting, applies
 * the default dataset and starts background music.
 */
using UnityEngine;

public class Main_Settup : MonoBehaviour
{
    [SerializeField] LanguageChanger languageChanger;
    [SerializeField] DatasetChanger datasetChanger;
    [SerializeField] SoundManager soundManager;

    private void Awake()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        languageChanger.LoadLanguage();
        languageChanger.SaveLanguage();

        datasetChanger.ChangeDefaultData();

        soundManager.BeginBGM();
    }
}
