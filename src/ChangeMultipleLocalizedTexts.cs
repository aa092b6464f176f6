/*
 * Re-applies the data set's text to every referenced UIChangeTextOnEnable in one call, for example
 * after that data changes.
 */
using UnityEngine;

public class ChangeMultipleLocalizedTexts : MonoBehaviour
{
    [SerializeField]
    private UIChangeTextOnEnable[] uIChangeTextOnEnable;

    public void ForceChange()
    {
        for(int i = 0; i < uIChangeTextOnEnable.Length; i++)
        {
            uIChangeTextOnEnable[i].ChangeLocalizedText();
        }
    }
}
