/*
 * Fades an Image's alpha with DOTween, to fully opaque or fully transparent, over one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundIMGController : MonoBehaviour
{
    [SerializeField]
    private Image _image;

    public void FadeIn()
    {
        _image.DOFade(1, 1);
    }

    public void FadeOut()
    {
        _image.DOFade(0, 1);
    }
}
