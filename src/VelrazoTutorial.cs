using UnityEngine;
using UnityEngine.UI;
using Localization.Core;

/// <summary>
/// Fills the tutorial texts from a category.
/// </summary>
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
	/// Returns the key itself whenever no localised string is found. Here that always happens, so
	/// the key is displayed.
	/// </summary>
	private string ReturnLocalizedText(string key)
	{
        LocalizationManager locManager = ExpiringSingleton<LocalizationManager>.Instance;

		string locString = string.Empty;

		Debug.LogWarning ("TODO: LOCALIZE TEXT HERE");

		if (string.IsNullOrEmpty (locString))
			locString = key;

		return locString;
	}
}
