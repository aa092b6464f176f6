/*
 * Fills a fact's body text and image into assigned UI components and sets an AspectRatioFitter so
 * the image keeps its texture's proportions. The parameterless overload uses the serialized
 * default fact.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayFact : MonoBehaviour
{

    [SerializeField]
    private KZFactSpriptableObject _fact;

    [SerializeField]
    private Text _factBodyText;

    [SerializeField]
    private RawImage _factImage;

    [SerializeField]
    private AspectRatioFitter fitter;

    public void FeedFact() {
        FeedFact(_fact);
    }

    public void FeedFact(KZFactSpriptableObject fact) {
        // A null argument falls back to the serialized fact, so both overloads read the same
        // fields.
        KZFactSpriptableObject source = fact != null ? fact : _fact;

        _factBodyText.text = source.Data.BodyText;
        _factImage.texture = source.Data.ImageTexture;

        Debug.Log(_factImage.texture.width + " h: " + _factImage.texture.height);
        // The float cast keeps the fraction: a 1024x768 texture gives 1.333, not 1.
        float aspectRatio = (float) _factImage.texture.width / _factImage.texture.height;
        fitter.aspectRatio = aspectRatio;
    }    
}
