/*
 * Drives the app's top-level screen flow on an overlay UI stack. Awake locks portrait orientation
 * and loads the language. Start copies the default data set into the in-game one and shows the
 * splash screen. Public handlers then swap screens for the tutorial, main menu, language download
 * and download failure. The first-play check reads a PlayerPrefs flag that the tutorial's finish
 * button sets.
 */
using ElnoVik.UIStack;
using UnityEngine;

public class GameController : MonoBehaviour {

    [SerializeField]
    private OverlayUIStackManager _uiManager;

    [SerializeField]
    private KZGenericDataSetScriptableObject _defaultData;

    [SerializeField]
    private KZGenericDataSetScriptableObject _inGameGenericData;

    [SerializeField]
    private NativeBridge nativeBridge;

    [SerializeField]
    private FactzProgress factzProgress;

    private void Awake() {   
        
        Screen.orientation = ScreenOrientation.Portrait;
        languageChanger.LoadLanguage();
    }

    [SerializeField]
    LanguageScriptableObject _languageData;

    [SerializeField]
    private LanguageChanger languageChanger;

    private void Start() {


        Debug.Log("Intro_Controller en " + gameObject.name + " es el punto de entrada de la App");
        // The in-game data starts from defaults before any download, and OnGameDownloadFailed
        // repeats these two calls so the app still has data after a failure.
        _inGameGenericData.Feed(_defaultData.DataSet);
        _inGameGenericData.PopulateDictionary();
        _uiManager.Push("SplashScreen");
    }
	
	private void OnSplashFinished () {
		_uiManager.Push(string.Empty);
    }

    public const string TUTORIAL_SEEN = "TUTORIAL_SEEN";

    public void DetermineFirstScreen() {

        _uiManager.Pop();

        if (IsFirstTimePlaying()) {
            _uiManager.Push("TutorialSlider");
        } else {
            _uiManager.Push("MainScreen");
        }
    }

    #region LANGUAGE

    private bool IsLanguageReady() {
        Debug.LogWarning("TODO: FINISH");

        return true;
    }

    #endregion

    #region TUTORIAL

    private bool IsFirstTimePlaying() {
        // A missing key returns 0, so a fresh install counts as first play until the flag is set
        // to 1.
        return PlayerPrefs.GetInt(TUTORIAL_SEEN, 0) == 0;
    }
    #endregion

    #region GAME
    public void OnTutorialPopped() { 
        _uiManager.Push("MainScreen");
    }

    #endregion  

    #region DOWNLOAD

    public void OnGameNeedsUpdate() {
        _uiManager.Pop();
        _uiManager.Push("PreparingLanguage");
    }

    public void OnGameDownloadSuccess() {
        _uiManager.Pop();
        // Same branch as DetermineFirstScreen, so after a successful download a new player still
        // sees the tutorial first.
        if (IsFirstTimePlaying()) {
            _uiManager.Push("TutorialSlider");
        } else {
            _uiManager.Push("MainScreen");
        }
    }

    public void OnGameDownloadFailed() {
        Debug.Log("DOWNLOAD FAILED");
        _inGameGenericData.Feed(_defaultData.DataSet);
        _inGameGenericData.PopulateDictionary();
        _uiManager.Pop();
        _uiManager.Push("NoInternet");
    }

    #endregion
}
