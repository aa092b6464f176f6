using System;

/// <summary>
/// The game's generic texts as the server sends them.
/// </summary>
[Serializable]
public class KZGenericDataSet {

    public KZGenericDataEntry[] Entries = new KZGenericDataEntry[0];
}
