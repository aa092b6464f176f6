/*
 * Rebuilds the buttons on each push: those from the previous push are removed, then one prefab
 * copy per season is made under buttonParent in pack order and set up with its season ID and the
 * popup animator.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the seasons popup with one button per season of the pack each time it is pushed.
/// </summary>
public class SeasonsPopup_Controller : MonoBehaviour {

    [SerializeField]
    private KZSeasonPack seasonPack;

    [SerializeField]
    private ChangeSeasonButton buttonPrefab;

    [SerializeField]
    private Transform buttonParent;

    [SerializeField]
    private Animator popupAnimator;

    private List<ChangeSeasonButton> buttons = new List<ChangeSeasonButton>();

    public void OnPushed() {
        // Destroy is deferred to the end of the frame, so old and new buttons briefly share
        // buttonParent.
        for (int i = 0; i < buttons.Count; i++) {
            Destroy(buttons[i].gameObject);
        }
        buttons.Clear();

        for (int i = 0; i < seasonPack.Data.Count; i++) {
            ChangeSeasonButton button = Instantiate(buttonPrefab, buttonParent);
            button.name = "Season" + seasonPack.Data[i].Season_ID;
            button.SetUp(seasonPack.Data[i].Season_ID, popupAnimator);
            button.gameObject.SetActive(true);
            buttons.Add(button);
        }
    }
}
