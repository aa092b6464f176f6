using System;

/// <summary>
/// A season's entry in the seasons index.
/// </summary>
[Serializable]
public class KZSeasonMetaData {

    public int ID;

    /// <summary>
    /// Season 3 in "en" gives Season3_en.json, the file the season's facts are stored in.
    /// </summary>
    public string GetFileName(string language) {
        return "Season" + ID.ToString("0") + "_" + language + ".json";
    }
}
