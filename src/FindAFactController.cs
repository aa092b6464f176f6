/*
 * Handles the fact-finding entry screen. When pushed, it stores the current language in
 * PlayerPrefs and may push a new-season notice. On a button press, it requests camera permission
 * and routes the UI stack to the snap screen or to a platform-specific permission-help screen.
 */
using UnityEngine;
using ElnoVik.UIStack;

public class FindAFactController : MonoBehaviour {

	[SerializeField]
    private ParentUIStackManagerProxy _uiManager;

    [SerializeField] private KZSeasonPack _seasonPack;

    [SerializeField]
    private LanguageScriptableObject _lang;

    public void OnPushed() {
        PlayerPrefs.SetString("LASTLOADEDLANG", _lang.Language);
        if (_seasonPack.ShouldShowNewSeasonAvailable()) {

            _seasonPack.SaveNewSeasonCount();
            _uiManager.Push("NewSeason");
        }
    }

	public void OnFindAFactPressed() {
        // The result is turned into a bool so the shared routing method can be used, and any
        // result other than Granted counts as a denial.
        AndroidRuntimePermissions.Permission result = AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");
        if (result == AndroidRuntimePermissions.Permission.Granted) {
            OnAndroidPermission(true);
        } else { 
            OnAndroidPermission(false);
        }
	}

    private void OnIOSPermisionCallback(string permissionWasGranted) {
        // iOS reports the outcome as a string, so only the exact text "true" counts as granted.
        if (permissionWasGranted == "true") {
            _uiManager.Pop();
            _uiManager.Push("SnapTarget");
        } else {
            _uiManager.Push("IOSCamPermission");
        }
    }

    private void OnAndroidPermission(bool granted) {
        if (granted) {
            _uiManager.Pop();
            _uiManager.Push("SnapTarget");
        } else {
            _uiManager.Push("AndCamPermission");
        }
    }
}
