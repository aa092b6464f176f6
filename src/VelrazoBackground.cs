using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints a background and its pattern. The default colours are captured in Awake, before a
/// Decorate from another component's OnEnable can change them.
/// </summary>
public class VelrazoBackground : MonoBehaviour
{
	[SerializeField] Image bgImage;
	[SerializeField] Image bgPattern;

	Color defaultBgColor;
	Color defaultTileColor;

    public Color tutBgColor;
    public Color tutTileColor;

	void Awake ()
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
