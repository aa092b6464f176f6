using UnityEngine;

/// <summary>
/// Holds a seasons index.
/// </summary>
[CreateAssetMenu(fileName = "SeasonsGroup", menuName = "KZData/SeasonsGroup")]
public class KZSeasonsGroupScriptableObject : ScriptableObject {

    [SerializeField]
    private KZSeasonGroup data = new KZSeasonGroup();

    public KZSeasonGroup Data {
        get { return data; }
    }

    public void Feed(KZSeasonGroup newData) {
        data = newData;
    }

    /// <summary>
    /// Leaves an empty index with no seasons.
    /// </summary>
    public void Reset() {
        data = new KZSeasonGroup();
    }
}
