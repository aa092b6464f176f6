/*
 * Copies the data set that matches the current language into the shared in-game data asset, so
 * anything reading that asset sees the chosen language.
 */
using UnityEngine;

public class DatasetChanger : MonoBehaviour
{
    [SerializeField]
    private LanguageScriptableObject _language;
    [SerializeField]
    private KZGenericDataSetScriptableObject inGameGenericData;
    
    [SerializeField]
    private KZGenericDataSetScriptableObject englishData;
    [SerializeField]
    private KZGenericDataSetScriptableObject spanishData;

    public void ChangeDefaultData()
    {
        switch(_language.Language)
        {
            case "en":
                SwapInGameData(englishData.DataSet);
                break;
            case "es-mx":
            default:
                SwapInGameData(spanishData.DataSet);
                break;
        }
    }

    private void SwapInGameData(KZGenericDataSet dataSet)
    {
        inGameGenericData.Feed(dataSet);

        // Runs after Feed so that it works on the newly fed data set.
        inGameGenericData.PopulateDictionary();
    }
}
