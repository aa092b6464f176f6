/*
 * Each frame, shows the down arrow while the scrollbar value is at or above threshold (0.12 by
 * default) and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollArrowHandler : MonoBehaviour
{
	public GameObject downArrow;
	public Scrollbar scrollRect;
	public float threshold = 0.12f;

    void Update()
    {
        if (scrollRect.value >= threshold)
            downArrow.SetActive(true);
        else
            downArrow.SetActive(false);
    }
}
