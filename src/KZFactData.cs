using System;
using UnityEngine;

/// <summary>
/// One fact as the server sends it; the picture is attached after it is loaded.
/// </summary>
[Serializable]
public class KZFactData {

    public int ID;
    public string BodyText;
    public string Image_Hash;
    public string ImageURL;

    [NonSerialized]
    private Texture2D imageTexture;

    public Texture2D ImageTexture {
        get { return imageTexture; }
    }

    public void SetImageTexture(Texture2D texture) {
        imageTexture = texture;
    }

    /// <summary>
    /// Fact 7 with hash "ab12" in "en" gives Fact7_ab12_en.png, so a new picture gets a new file.
    /// </summary>
    public string GetImageFilename(string language) {
        return "Fact" + ID.ToString("0") + "_" + Image_Hash + "_" + language + ".png";
    }
}
