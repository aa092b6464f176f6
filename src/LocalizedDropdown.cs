/*
 * Fills a UI Dropdown with labels looked up in inGameData by the keys in optionsKeys, and maps the
 * chosen index to a language code. On enable it rebuilds the options, then selects the current
 * language. ChangeLanguage switches and saves the language, refreshes the default dataset,
 * rebuilds the labels in the new language and forces other localized texts to update.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LocalizedDropdown : MonoBehaviour {

  #region params
  [SerializeField]
  Dropdown m_dropdown;
  [SerializeField]
  KZGenericDataSetScriptableObject inGameData;
  [SerializeField]
  List<string> optionsKeys;
  [SerializeField]
  LanguageChanger languageChanger;
  [SerializeField]
  DatasetChanger datasetChanger;
  [SerializeField]
  ChangeMultipleLocalizedTexts multipleLocalizedTexts;
  #endregion

  private void OnEnable() {

    ResetDropdownValues();
    SetInitialValue();
  }

  private void SetInitialValue()
  {
    // Any language other than "es-mx" selects index 1, so the order of optionsKeys must match the
    // cases in ChangeLanguage.
    m_dropdown.value = languageChanger.CURR_LANGUAGE == "es-mx" ? 0 : 1;
  }

  public void ResetDropdownValues()
  {
    m_dropdown.ClearOptions();
    m_dropdown.AddOptions(ReturnLocalizedOptions());
  }

  List<string> ReturnLocalizedOptions()
  {
    List<string> localizedOptions = new List<string>();
    // One label per key, in key order; an empty key list leaves the dropdown with no options.
    for( int x = 0; x < optionsKeys.Count; x++)
    {
      localizedOptions.Add(inGameData.GetAKey(optionsKeys[x]));
    }
    return localizedOptions;
  }

  public void ChangeLanguage(int value)
  {
    // Any value other than 1, including out-of-range ones, falls to the default case and picks
    // "es-mx".
    switch (value)
    {
      case 0:
      default:
        languageChanger.ChangeLanguage("es-mx");
        break;
      case 1:
        languageChanger.ChangeLanguage("en");
        break;
    }
    languageChanger.SaveLanguage();

    datasetChanger.ChangeDefaultData();

    // Rebuilt after the change so the labels are read again from inGameData. Clearing the options
    // resets the selection to 0, so the chosen index is set back without calling this again.
    ResetDropdownValues();
    m_dropdown.SetValueWithoutNotify(value);

    multipleLocalizedTexts.ForceChange();
  }

}
