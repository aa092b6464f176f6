using System;
using UnityEngine;

/// <summary>
/// A picture bundled with the game, found by its hash.
/// </summary>
[Serializable]
public class KZCachedImage {

    public string Hash;
    public Texture2D Image;
}
