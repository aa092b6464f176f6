using System;

/// <summary>
/// The seasons index: one entry per season and the time of the last change.
/// </summary>
[Serializable]
public class KZSeasonGroup {

    public long Last_mod;
    public int Count;
    public KZSeasonMetaData[] Entries = new KZSeasonMetaData[0];

    /// <summary>
    /// "en" gives Seasons_en.json, the file the index is stored in.
    /// </summary>
    public static string GetFullFilename(string language) {
        return "Seasons_" + language + ".json";
    }
}
