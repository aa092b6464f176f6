/*
 * Shows the current season of a shared season pack in a bottom panel. It fills the season name,
 * the total and found fact counts, a progress slider, and a reset button that appears only once
 * every fact is found. SetResetReference copies the selected season index into a shared int
 * reference, which other code can read.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonsBottom_Controller : MonoBehaviour {

    [SerializeField]
    private KZSeasonPack seasonPack;

    [SerializeField]
    private Text seasonNameText;

    [SerializeField]
    private Text totalFactsText;

    [SerializeField]
    private Text foundFactsText;

    [SerializeField]
    private Slider slider;

    [SerializeField]
    private Button resetButton;

    [SerializeField]
    private RefIntScriptableObject resetIntRef;

    public void UpdateView(){
        KZSeasonData season = this.seasonPack.GetCurrentSeason();
        SeasonSaveInfo save = this.seasonPack.GetCurrentSeasonSave();
        this.seasonNameText.text = season.SeasonName;
        // The format "00" pads counts to two digits, e.g. 7 shows as "07", while 120 stays "120".
        this.totalFactsText.text = save.Facts.Count.ToString("00");
        this.foundFactsText.text = save.GetFoundCount().ToString("00");
        // A zero or negative percentage puts the slider at its minValue. Other values are clamped
        // to 0–1, e.g. 1.4 shows as 1.
        if(save.GetFoundPercentage() <= 0f){
            this.slider.value = this.slider.minValue;
        }
        else{
            this.slider.value = Mathf.Clamp01(save.GetFoundPercentage());
        }
        // The reset button is optional; without one, only the texts and the slider update.
        if(this.resetButton != null){
            this.resetButton.gameObject.SetActive(save.HasFoundAllFacts());
        }
    }

    public void SetResetReference(){
        this.resetIntRef.SetValue = this.seasonPack.SelectedSeason;
    }

    private void OnEnable(){
    }

    private void OnDisable(){
    }
}
