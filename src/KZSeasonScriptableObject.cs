using UnityEngine;

/// <summary>
/// Holds one season's data while it is loaded or downloaded.
/// </summary>
public class KZSeasonScriptableObject : ScriptableObject {

    [SerializeField]
    private KZSeasonData data = new KZSeasonData();

    public KZSeasonData Data {
        get { return data; }
    }

    public void Feed(KZSeasonData newData) {
        data = newData;
    }

    /// <summary>
    /// The same name the seasons index gives this season (KZSeasonMetaData.GetFileName).
    /// </summary>
    public string GetFileName(string language) {
        return new KZSeasonMetaData { ID = data.Season_ID }.GetFileName(language);
    }
}
