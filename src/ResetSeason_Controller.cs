using UnityEngine;

/// <summary>
/// Confirms a season reset: clears the found facts of the season stored in seasonToReset and
/// saves.
/// </summary>
public class ResetSeason_Controller : MonoBehaviour {

    [SerializeField]
    private RefIntScriptableObject seasonToReset;

    [SerializeField]
    private KZSeasonPack seasonPack;

    public void OnConfirmReset() {
        SeasonSaveInfo save = seasonPack.GetSeasonSave(seasonToReset.Value);
        if (save == null) {
            return;
        }
        save.Reset();
        save.Save();
    }
}
