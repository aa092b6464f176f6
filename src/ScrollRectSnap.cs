using UnityEngine;

/// <summary>
/// Pages scrolled along x: the panel's children are pages pageWidth apart. Tracks the page nearest
/// the centre and, when not dragged, slides the panel onto it.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;
    public float snapSpeed = 10f;
    public float pageWidth;

    public int minButtonNum;
    public bool dragging;

    void Update()
    {
        if (pageWidth <= 0f || panel.childCount == 0)
        {
            return;
        }
        // Page i is centred when the panel sits at -i * pageWidth.
        minButtonNum = Mathf.Clamp(Mathf.RoundToInt(-panel.anchoredPosition.x / pageWidth), 0, panel.childCount - 1);
        if (!dragging)
        {
            Vector2 position = panel.anchoredPosition;
            position.x += (-minButtonNum * pageWidth - position.x) * Mathf.Clamp01(snapSpeed * Time.deltaTime);
            panel.anchoredPosition = position;
        }
    }

    public void StartDrag()
    {
        dragging = true;
    }
}
