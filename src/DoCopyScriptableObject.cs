/*
 * Editor context-menu action that feeds one season pack's data into another pack asset.
 */
using UnityEngine;

public class DoCopyScriptableObject : MonoBehaviour
{
    [SerializeField]
    private KZSeasonPack from;
    [SerializeField]
    private KZSeasonPack to;

    [ContextMenu("Execute")]
    public void Copy()
    {
        to.FeedData(from.Data);
    }
}
