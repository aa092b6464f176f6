/*
 * Fills the tutorial's title, description and hint texts with strings looked up through
 * LocalizationManager by the category's keys, so the tutorial matches the chosen category.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization.Core;
using Localization.Data;

public class VelrazoTutorial : MonoBehaviour
{
	[SerializeField] Text title;
	[SerializeField] Text categoryDescription;
	[SerializeField] Text hintDescription;

	public void Decorate (VelrazoCategoryData categoryData)
	{
		title.text = ReturnLocalizedText (categoryData.CategoryKey);
		categoryDescription.text = ReturnLocalizedText (categoryData.DescriptionKey);
		hintDescription.text = ReturnLocalizedText (categoryData.DescriptionHintKey);
	}

	/// <summary>
	/// Returns the key itself whenever no localised string is found.
	/// </summary>
	private string ReturnLocalizedText(string key)
	{
        LocalizationManager locManager = LocalizationManager.Instance;

		// Looks the key up in the TEXT data type; an empty result is treated the same as a missing
		// one.
		string locString = locManager.GetLocalizedValue (DlDataType.TEXT, key);

		if (string.IsNullOrEmpty (locString))
			locString = key;

		return locString;
	}
}
