using UnityEngine;

/// <summary>
/// Shows a scanned fact of the selected season and marks it found in that season's save.
/// </summary>
public class FactViewController : MonoBehaviour {

    [SerializeField]
    private KZSeasonPack seasonPack;

    [SerializeField]
    private DisplayFact displayFact;

    private KZFactSpriptableObject shownFact;

    /// <summary>
    /// An ID that is not in the selected season shows nothing and saves nothing.
    /// </summary>
    public void OpenFact(int id) {
        KZSeasonData season = seasonPack.GetCurrentSeason();
        if (season == null) {
            return;
        }
        for (int i = 0; i < season.Entries.Length; i++) {
            if (season.Entries[i].ID == id) {
                if (shownFact == null) {
                    shownFact = ScriptableObject.CreateInstance<KZFactSpriptableObject>();
                }
                shownFact.Feed(season.Entries[i]);
                displayFact.FeedFact(shownFact);

                SeasonSaveInfo save = seasonPack.GetCurrentSeasonSave();
                save.SetFound(id);
                save.Save();
                return;
            }
        }
        Debug.Log("Fact " + id + " is not in season " + season.Season_ID);
    }
}
