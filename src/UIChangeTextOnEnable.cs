/*
 * Puts the data set's value for a fixed key into a Text on every enable; ChangeLocalizedText can
 * be called again after the data set changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChangeTextOnEnable : MonoBehaviour
{
    [SerializeField]
    private KZGenericDataSetScriptableObject data;
    [SerializeField]
    private Text text;
    [SerializeField]
    private string key;

    private void OnEnable()
    {
        ChangeLocalizedText();
    }

    public void ChangeLocalizedText()
    {
        text.text = data.GetAKey(key);
    }
}
