using UnityEngine;

public class Utilities : MonoBehaviour
{
    public bool splitString;
    public string inputString;

    public string[] finalStrings;

    private void Update()
    {
        if(splitString)
        {
            // Splits on the '|' character; the inspector flag acts as a one-shot trigger.
            finalStrings = inputString.Split("|"[0]);
            splitString = false;
            Debug.Log("string detected: "+ finalStrings.Length);
        }
    }

    /// <summary>
    /// Converts the given value to a percentage based on the reference value inputed
    /// </summary>
    /// <param name="value">value to be computed</param>
    /// <param name="maxValue">reference value from where the percentage is to be calculated off</param>
    /// <returns></returns>
    public static float ConvertTo01 (float value, float maxValue)
    {
        return value/maxValue;
    }

    public static float PercentageToValue(float percentage, float maxValue)
    {
        // Takes a 0-100 percentage, e.g. 25 of 80 gives 20.
        var normalized = percentage / 100;
        return normalized * maxValue;
    }

    public static float ClampedValue1(float current){
        return Mathf.Clamp(current, -1.0f, 1.0f);
    }
}
