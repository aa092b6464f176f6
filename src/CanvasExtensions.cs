using UnityEngine;
using UnityEngine.UI;
 
 // Fit RawImage in RectTransform
 
 static class CanvasExtensions
 {
     public static Vector2 SizeToParent(this RawImage image, float padding = 0) {
         // The lookup starts from the parent's transform so it can't return the image's own
         // RectTransform.
         var parent = image.transform.parent.GetComponentInParent<RectTransform>();
         var imageTransform = image.GetComponent<RectTransform>();
         if (!parent) { return imageTransform.sizeDelta; } //Check if the parent exists
 
         // padding is a fraction of the bounds: 0.1 leaves the image 90% of the space.
         padding = 1 - padding;
         float w = 0, h = 0;
 
         float ratio = image.texture.width / (float)image.texture.height;
 
         var bounds = new Rect(0, 0, parent.rect.width, parent.rect.height);
         // At 90 or 270 degrees the image's width lies along the parent's height.
         if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90) {
             //Invert the bounds if the image is rotated
             bounds.size = new Vector2(bounds.height, bounds.width);
         }
         //Size by height first
         h = bounds.height * padding;
         w = h * ratio;
         // With 400x300 bounds and ratio 2, h 300 gives w 600, which is too wide, so w becomes 400
         // and h 200.
         if (w > bounds.width * padding) { //If it doesn't fit, fallback to width;
             w = bounds.width * padding;
             h = w / ratio;
         }
         imageTransform.sizeDelta = new Vector2(w, h);
         return imageTransform.sizeDelta;
     }
 }
