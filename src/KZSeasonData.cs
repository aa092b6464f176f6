using System;

/// <summary>
/// One season and its facts as the server sends them.
/// </summary>
[Serializable]
public class KZSeasonData {

    public int Season_ID;
    public string SeasonName;
    public SeasonState State;
    public KZFactData[] Entries = new KZFactData[0];
}
