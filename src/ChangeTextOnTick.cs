/*
 * Drives a 3-2-1 countdown display: GetReady, GetSet and GetGo each switch the localized prompt
 * key and set the number label. SetNone clears both labels and calls FadeBGMusic(true), and
 * ActivateGuezzArea shows the word area.
 */
using UnityEngine.UI;
using UnityEngine;
using Localization.Core;

public class ChangeTextOnTick : ExpiringSingleton<ChangeTextOnTick>
{
    [SerializeField] private Text textLabel;
    public Text numLabel;
    public LocalizedObject localizationRef;

    const string GETREADY_KEY = "Prompt_Get_Ready";
    const string SET_KEY = "Prompt_Set";
    const string GO_KEY = "Prompt_Go";
    
    public GameObject wordGuezzArea;

    public override void Awake()
    {
        base.Awake();
    }

    public void ActivateGuezzArea()
        {
            wordGuezzArea.SetActive(true);
        }
    
    public void SetNone()
    {
        SoundManager.Instance.FadeBGMusic(true);
        // Only SetNone writes textLabel directly; the countdown steps change the prompt through
        // localizationRef instead.
        textLabel.text = string.Empty;
        numLabel.text = string.Empty;
    }

    public void GetReady()
    {
        localizationRef.ChangeLocalizedValue(GETREADY_KEY, null, null);
        numLabel.text = "3";
    }

    public void GetSet()
    {
        localizationRef.ChangeLocalizedValue(SET_KEY, null, null);

        numLabel.text = "2";
    }

    public void GetGo()
    {
        localizationRef.ChangeLocalizedValue(GO_KEY, null, null);

        numLabel.text = "1";
    }

}
