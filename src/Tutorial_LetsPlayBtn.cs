/*
 * Marks the tutorial as seen in PlayerPrefs, saves it immediately, then pops the current screen
 * off the UI stack.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoVik.UIStack;

public class Tutorial_LetsPlayBtn : MonoBehaviour {

    [SerializeField]
    private ParentUIStackManagerProxy _uiManager;

    public void OnClick() {
        PlayerPrefs.SetInt(GameController.TUTORIAL_SEEN, 1);
        PlayerPrefs.Save();

        _uiManager.Pop();
    }
}
