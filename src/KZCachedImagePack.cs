using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pictures bundled with the game, looked up by hash; call MakeIntoADict before the lookups.
/// </summary>
[CreateAssetMenu(fileName = "CachedImages", menuName = "KZData/CachedImagePack")]
public class KZCachedImagePack : ScriptableObject {

    [SerializeField]
    private List<KZCachedImage> images = new List<KZCachedImage>();

    private Dictionary<string, Texture2D> imageDict = new Dictionary<string, Texture2D>();

    public void MakeIntoADict() {
        imageDict = new Dictionary<string, Texture2D>();
        for (int i = 0; i < images.Count; i++) {
            imageDict[images[i].Hash] = images[i].Image;
        }
    }

    public bool IsPrecached(string hash) {
        return hash != null && imageDict.ContainsKey(hash);
    }

    /// <summary>
    /// Returns null for a hash that is not in the pack.
    /// </summary>
    public Texture2D RequestImage(string hash) {
        Texture2D image;
        return hash != null && imageDict.TryGetValue(hash, out image) ? image : null;
    }
}
