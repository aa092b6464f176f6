/*
 * Wraps one KZFactData in an asset; Feed stores the caller's object itself, so later changes to it
 * show through Data.
 */
using UnityEngine;

/// <summary>
/// Holds the fact to show.
/// </summary>
[CreateAssetMenu(fileName = "Fact", menuName = "KZData/Fact")]
public class KZFactSpriptableObject : ScriptableObject {

    [SerializeField]
    private KZFactData data = new KZFactData();

    public KZFactData Data {
        get { return data; }
    }

    public void Feed(KZFactData newData) {
        data = newData;
    }
}
