// Stands in for Unity's UI scrolling and auto layout: a ScrollRect that a drag moves, and a vertical
// layout whose content size fitter grows the object with its children, rebuilt at the end of each frame.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        public void OnBeginDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 at = content.anchoredPosition;
            content.anchoredPosition = new Vector2(horizontal ? at.x + eventData.delta.x : at.x, vertical ? at.y + eventData.delta.y : at.y);
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        public FitMode verticalFit = FitMode.Unconstrained;

        void LateUpdate()
        {
            VerticalLayoutGroup layout = GetComponent<VerticalLayoutGroup>();
            if (verticalFit != FitMode.PreferredSize || layout == null) return;
            float height = 0f;
            int shown = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                height += ((RectTransform)child).rect.height;
                shown++;
            }
            RectTransform rect = (RectTransform)transform;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height + layout.spacing * System.Math.Max(0, shown - 1));
        }
    }
}
