/*
 * Shows a fill fraction as a UI image fill and a rounded percentage label. Increments add up in
 * _fill, and every path goes through SetFill, which clamps the stored value to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PercentageFlagView : MonoBehaviour
{
    [SerializeField]
    private Image flagFill = default;
    [SerializeField]
    private Text numberTextfield = default;

    private float _fill;

    public void Reset()
    {
        SetFill(0.0f);
        _fill = 0.0f;
    }

    public void IncreaseFill(float fillIncrement)
    {
        _fill += fillIncrement;
        SetFill(_fill);
    }

    public void SetFill(float fill)
    {
        _fill = Mathf.Clamp01(fill);
        flagFill.fillAmount = Mathf.Clamp01(_fill);
        // Example: 0.456 becomes 45.6, which the "0" format rounds to 46%.
        numberTextfield.text = (_fill * 100.0f).ToString("0") + "%";
    }
}
