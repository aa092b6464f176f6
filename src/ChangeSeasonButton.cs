/*
 * Drives one season entry in a season list. SetUp reads the season's data, save info and state
 * from seasonPack, and UpdateView then applies one of three looks. An active season can be clicked
 * and shows its found and total counts. A coming-soon season cannot be clicked and hides the
 * counts. An expired season shows the counts but cannot be clicked, and its name gets a colored
 * closed label. Clicking switches the pack's season, raises OnChangedSeason and plays the
 * disappear animation. The reset button only stores this season's number in refInt.
 */
using UnityEngine;
using UnityEngine.UI;
using RoboRyanTron.Unite2017.Events;

public class ChangeSeasonButton : MonoBehaviour
{

    [SerializeField]
    private KZSeasonPack seasonPack;

    int _season;

    [SerializeField]
    private Button button;
    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text completedText;

    [SerializeField]
    private Text totalText;

    [SerializeField]
    private Text slashText;

    [SerializeField]
    private Image sliderBack;

    [SerializeField]
    private Image sliderFront;

    [SerializeField]
    private Slider fillSlider;

    [SerializeField]
    private Button resetButton;

    [SerializeField]
    private KZGenericDataSetScriptableObject _genericData;

    KZSeasonData seasonData;

    SeasonSaveInfo seasonSaveInfo;

    [SerializeField]
    private GameEvent OnChangedSeason;

    private Animator m_anim;

    /// <summary>
    /// Read once in SetUp; a later change of state in the pack shows up only after SetUp runs
    /// again.
    /// </summary>
    SeasonState m_seasonState;

    [SerializeField]
    private FactzColorScheme activeColorScheme;
    [SerializeField]
    private FactzColorScheme expiredScheme;
    [SerializeField]
    private FactzColorScheme comingSoonColorScheme;

    [SerializeField]
    RefIntScriptableObject refInt;

    /// <summary>
    /// Must run before UpdateView or OnClicked, because those use the data, save info and animator
    /// stored here.
    /// </summary>
    public void SetUp(int season, Animator anim)
    {
        _season = season;
        m_anim = anim;

        seasonData = seasonPack.GetSeasonData(season);
        seasonSaveInfo = seasonPack.GetSeasonSave(season);

        m_seasonState = seasonPack.GetSeasonState(season);

        UpdateView();
    }

    public void UpdateView()
    {

        switch (m_seasonState)
        {
            case SeasonState.ACTIVE:
                OnActiveState();
                break;
            case SeasonState.COMINGSOON:
                OnComingSoonState();
                break;
            case SeasonState.EXPIRED:
                OnExpiredState();
                break;
        }
    }

    private void OnActiveState()
    {
        button.interactable = true;
        DressGenericData();
        slashText.gameObject.SetActive(true);
        totalText.gameObject.SetActive(true);
        completedText.gameObject.SetActive(true);
        DressToScheme(activeColorScheme);

        nameText.text = seasonData.SeasonName;
        Debug.Log(seasonData.SeasonName + " " + seasonSaveInfo.GetFoundPercentage());

        // The reset button appears only once every fact is found, that is, when the percentage
        // reaches 1.
        resetButton.gameObject.SetActive(seasonSaveInfo.GetFoundPercentage() < 1 ? false : true);
    }

    /// <summary>
    /// Titles and counts take TitleColor, the found count takes RedColor, and the fill bar sprites
    /// are swapped.
    /// </summary>
    private void DressToScheme(FactzColorScheme scheme)
    {
        nameText.color = scheme.TitleColor;
        slashText.color = scheme.TitleColor;
        totalText.color = scheme.TitleColor;
        completedText.color = scheme.RedColor;
        sliderBack.sprite = scheme.FillBarBack;
        sliderFront.sprite = scheme.FillBarFront;
    }

    private void OnComingSoonState()
    {
        button.interactable = false;
        DressGenericData();
        slashText.gameObject.SetActive(false);
        totalText.gameObject.SetActive(false);
        completedText.gameObject.SetActive(false);
        DressToScheme(comingSoonColorScheme);

        // The text appended to the name comes from _genericData under the key given here.
        nameText.text = seasonData.SeasonName + " " + _genericData.GetAKey("SEASON_COMINGSOON");
        resetButton.gameObject.SetActive(false);
    }

    private void OnExpiredState()
    {
        slashText.gameObject.SetActive(true);
        button.interactable = false;
        DressGenericData();
        totalText.gameObject.SetActive(true);
        completedText.gameObject.SetActive(true);
        DressToScheme(expiredScheme);

        // Gives uppercase hex without '#', for example "FF0000FF" for opaque red, so the code adds
        // '#' inside the rich-text color tag.
        string redColorString = ColorUtility.ToHtmlStringRGBA(expiredScheme.RedColor);

        nameText.text = seasonData.SeasonName + " - <color=#" + redColorString + ">" + _genericData.GetAKey("SEASON_CLOSED") + "</color>";
        resetButton.gameObject.SetActive(false);
    }

    public void OnClicked()
    {
        // The pack changes before the event is raised, so listeners that read seasonPack already
        // see the new season.
        seasonPack.ChangeSeason(_season);
        OnChangedSeason.Raise();
        m_anim.SetTrigger("disappear");
    }

    private void DressGenericData()
    {
        // The "00" format pads to two digits: 7 becomes "07", while 123 stays "123".
        completedText.text = seasonSaveInfo.GetFoundCount().ToString("00");
        totalText.text = seasonSaveInfo.Facts.Count.ToString("00");

        float percentage = seasonSaveInfo.GetFoundPercentage();

        // A percentage of zero or below sets the slider to its minimum.
        fillSlider.value = percentage <= 0 ? fillSlider.minValue : percentage;
    }

    public void OnResetPressed()
    {
        // Only records the season number in the shared asset, for code that reads refInt.Value.
        refInt.SetValue = _season;
    }
}
