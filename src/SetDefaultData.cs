/*
 * Resets in-game data to the bundled defaults. It clears the in-game season pack and copies the
 * default generic data set. Then, for each default season, it attaches cached textures to every
 * fact by image hash and adds the season, before finally updating fact progress.
 */
using UnityEngine;

public class SetDefaultData : MonoBehaviour {

    [SerializeField]
    private KZGenericDataSetScriptableObject defaultGenericData;
    [SerializeField]
    private KZGenericDataSetScriptableObject inGameGenericData;

    [SerializeField]
    private KZSeasonPack defaultSeason;
    [SerializeField]
    private KZCachedImagePack defaultImagePack;

    [SerializeField]
    private KZSeasonPack inGameSeasonPack;

    public void DoSetDefaultData() {
        Debug.Log("Triggered Do Set Default Data");

        inGameSeasonPack.Reset();
        inGameGenericData.Feed(defaultGenericData.DataSet);
        inGameGenericData.PopulateDictionary();

        // Runs before the loop, which requests each fact's image by its hash.
        defaultImagePack.MakeIntoADict();
        for (int i = 0; i < defaultSeason.Data.Count; i++) {
            KZSeasonData season = defaultSeason.Data[i];
            for (int j = 0; j < season.Entries.Length; j++) {
                KZFactData fact = season.Entries[j];
                Debug.Log("Default requesting " + fact.Image_Hash);
                fact.SetImageTexture(defaultImagePack.RequestImage(fact.Image_Hash));
            }
            inGameSeasonPack.AddSeasonData(season);
        }
        // Called once, after all seasons have been added.
        inGameSeasonPack.SetFactProgress();
    }
}
