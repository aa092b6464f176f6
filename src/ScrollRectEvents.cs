/*
 * Forwards pointer presses to a ScrollRectSnap: pressing calls StartDrag, while releasing clears
 * its dragging flag directly rather than through a method.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollRectEvents : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
	public ScrollRectSnap scrollRect;

	public void OnPointerDown(PointerEventData eventData) {
		scrollRect.StartDrag ();
		Debug.Log ("drag");
	}

    public void OnPointerUp(PointerEventData eventData) {
    		scrollRect.dragging = false;
		Debug.Log ("endd drag");
	}
}
