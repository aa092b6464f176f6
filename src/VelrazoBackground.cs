using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints a background and its pattern. The default colours are captured in Start, so
/// ResetToDefaultColor before Start runs would apply uninitialised colours.
/// </summary>
public class VelrazoBackground : MonoBehaviour
{
	[SerializeField] Image bgImage;
	[SerializeField] Image bgPattern;

	Color defaultBgColor;
	Color defaultTileColor;

    public Color tutBgColor;
    public Color tutTileColor;

	void Start ()
	{
		defaultBgColor = bgImage.color;
		defaultTileColor = bgPattern.color;
	}

	public void Decorate (VelrazoCategoryData categoryData)
	{
		bgImage.color = categoryData.BGColor;
		bgPattern.color = categoryData.BGTextureColor;
	}

	public void ResetToDefaultColor ()
	{
		bgImage.color = defaultBgColor;
		bgPattern.color = defaultTileColor;
	}

    public void ChangeToTutorialColor()
    {
        bgImage.color = tutBgColor;
        bgPattern.color = tutTileColor;
    }
}
