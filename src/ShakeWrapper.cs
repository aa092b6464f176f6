/*
 * Plays DOTween effects on UI: a short shake of one object, and fades of a set of canvas groups
 * that are shown before fading in and hidden only after fading out.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeWrapper : MonoBehaviour
{
    [SerializeField] private GameObject circle;
    [SerializeField] private CanvasGroup[] canvasGroups;
    public void ShakeCircle()
    {
        // Duration 0.25 s, strength 20, vibrato 25, randomness 45.
        circle.transform.DOShakePosition(0.25f, 20f, 25, 45);
    }

    public void AppearButtons()
    {
        foreach(CanvasGroup cg in canvasGroups)
        {
            cg.gameObject.SetActive(true);
            // A running fade-out is killed first, so its OnComplete does not hide the object again.
            cg.DOKill();
            cg.DOFade(1f, 0.25f);
        }
    }

    public void DisappearButtons()
    {
        foreach(CanvasGroup cg in canvasGroups)
        {
            cg.DOFade(0f, 0.25f).OnComplete(()=>OnDisappeared(cg));
        }
    }

    private void OnDisappeared(CanvasGroup cg)
    {
        cg.gameObject.SetActive(false);
    }
}
