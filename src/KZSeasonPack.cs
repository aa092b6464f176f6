using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The seasons in play, each with its progress save for the current language, and the selected
/// season.
/// </summary>
[CreateAssetMenu(fileName = "SeasonPack", menuName = "KZData/SeasonPack")]
public class KZSeasonPack : ScriptableObject {

    private const string SEASON_COUNT_KEY = "SEASON_COUNT";

    [SerializeField]
    private List<KZSeasonData> data = new List<KZSeasonData>();

    /// <summary>
    /// Gives the language of the progress saves made in SetFactProgress.
    /// </summary>
    [SerializeField]
    private LanguageScriptableObject language;

    private Dictionary<int, SeasonSaveInfo> saves = new Dictionary<int, SeasonSaveInfo>();

    private int selectedSeason;

    public List<KZSeasonData> Data {
        get { return data; }
    }

    public int SelectedSeason {
        get { return selectedSeason; }
    }

    public void FeedData(List<KZSeasonData> newData) {
        data = new List<KZSeasonData>(newData);
    }

    /// <summary>
    /// Removes every season and save; the selected season is kept.
    /// </summary>
    public void Reset() {
        data.Clear();
        saves.Clear();
    }

    public void AddSeasonData(KZSeasonData season) {
        data.Add(season);
    }

    /// <summary>
    /// Loads or creates one save per season for the current language. When the selected season is
    /// not in the pack, the first active season (else the first one) is selected.
    /// </summary>
    public void SetFactProgress() {
        saves.Clear();
        for (int i = 0; i < data.Count; i++) {
            saves[data[i].Season_ID] = new SeasonSaveInfo(data[i], language.Language);
        }
        if (GetCurrentSeason() == null && data.Count > 0) {
            KZSeasonData active = data[0];
            for (int i = 0; i < data.Count; i++) {
                if (data[i].State == SeasonState.ACTIVE) {
                    active = data[i];
                    break;
                }
            }
            selectedSeason = active.Season_ID;
        }
    }

    /// <summary>
    /// Returns null when the season is not in the pack.
    /// </summary>
    public KZSeasonData GetSeasonData(int seasonId) {
        for (int i = 0; i < data.Count; i++) {
            if (data[i].Season_ID == seasonId) {
                return data[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when the season has no save (SetFactProgress not run since it was added).
    /// </summary>
    public SeasonSaveInfo GetSeasonSave(int seasonId) {
        SeasonSaveInfo save;
        return saves.TryGetValue(seasonId, out save) ? save : null;
    }

    public SeasonState GetSeasonState(int seasonId) {
        return GetSeasonData(seasonId).State;
    }

    public void ChangeSeason(int seasonId) {
        selectedSeason = seasonId;
    }

    public KZSeasonData GetCurrentSeason() {
        return GetSeasonData(selectedSeason);
    }

    public SeasonSaveInfo GetCurrentSeasonSave() {
        return GetSeasonSave(selectedSeason);
    }

    /// <summary>
    /// True when the pack holds more seasons than the count last saved (none saved counts as 0).
    /// </summary>
    public bool ShouldShowNewSeasonAvailable() {
        return data.Count > PlayerPrefs.GetInt(SEASON_COUNT_KEY, 0);
    }

    public void SaveNewSeasonCount() {
        PlayerPrefs.SetInt(SEASON_COUNT_KEY, data.Count);
        PlayerPrefs.Save();
    }
}
