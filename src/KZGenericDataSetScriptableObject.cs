using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a generic data set and a key lookup over it; call PopulateDictionary after each Feed.
/// </summary>
[CreateAssetMenu(fileName = "GenericData", menuName = "KZData/GenericData")]
public class KZGenericDataSetScriptableObject : ScriptableObject {

    [SerializeField]
    private KZGenericDataSet dataSet = new KZGenericDataSet();

    private Dictionary<string, string> dictionary;

    public KZGenericDataSet DataSet {
        get { return dataSet; }
    }

    public void Feed(KZGenericDataSet newDataSet) {
        dataSet = newDataSet;
    }

    /// <summary>
    /// A repeated key keeps its last value.
    /// </summary>
    public void PopulateDictionary() {
        dictionary = new Dictionary<string, string>();
        for (int i = 0; i < dataSet.Entries.Length; i++) {
            dictionary[dataSet.Entries[i].Key] = dataSet.Entries[i].Value;
        }
    }

    /// <summary>
    /// Returns an empty string for a missing key; the lookup is built on first use if needed.
    /// </summary>
    public string GetAKey(string key) {
        if (dictionary == null) {
            PopulateDictionary();
        }
        string value;
        if (key != null && dictionary.TryGetValue(key, out value)) {
            return value;
        }
        Debug.LogWarning("Generic data has no key " + key);
        return string.Empty;
    }

    /// <summary>
    /// "en" gives GenericData_en.json.
    /// </summary>
    public string GetFilename(string language) {
        return "GenericData_" + language + ".json";
    }
}
