using System;

/// <summary>
/// One key/value text of the generic data set.
/// </summary>
[Serializable]
public class KZGenericDataEntry {

    public string Key;
    public string Value;
}
