/*
 * Shows a paged tutorial driven by a snapping scroll rect. Update watches minButtonNum and fires
 * OnIndexChange when it changes. IlluminateStar and ChangeTutorialText both read minButtonNum to
 * light that page's star and fade in the text for keys[minButtonNum].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Localization.Core;
public class TutorialScreen : MonoBehaviour
{
    public ScrollRectSnap scrollRect;

    public Color starOnColor;
    public Image[] stars;
    public string[] keys;
    public LocalizedObject tutorialText;

    private int lastIndex = 0;
    private bool alreadyChanged = false;
    private Image lastStar;
    private Color defaultStarColor;
    private Coroutine tutorialFadeCor;

    public UnityEngine.Events.UnityEvent OnIndexChange = new UnityEngine.Events.UnityEvent();
    

    void Awake()
    {
        // Reads index 1, so stars needs at least two entries; this color becomes the off color for
        // all stars.
        defaultStarColor = stars[1].color;
    }

    void OnEnable()
    {
        ResetTutorialView();
        lastStar = stars[0];
        lastStar.color = starOnColor;
        scrollRect.panel.anchoredPosition = Vector2.zero;
    }

    void Update()
    {
        // lastIndex starts at 0, so page 0 fires no event when the screen first opens.
        if(lastIndex !=  scrollRect.minButtonNum)
        {
            OnIndexChange.Invoke();
            lastIndex = scrollRect.minButtonNum;
        }
    }

    public void IlluminateStar()
    {
       if(lastStar!=null){
        lastStar.DOColor(defaultStarColor,0.2f);
       }
       stars[scrollRect.minButtonNum].DOColor(starOnColor, 0.2f);
       lastStar = stars[scrollRect.minButtonNum];
    }

    public void ChangeTutorialText()
    {
        // Stopping the running change first keeps quick page flips from applying an older key
        // after a newer one.
        if(tutorialFadeCor != null)
        {
            StopCoroutine(tutorialFadeCor);
        }
        tutorialFadeCor = StartCoroutine(ChangeEnumerator());
    }
    void ResetTutorialView()
    {
        for(int i = 0; i < stars.Length; i++)
        {
            stars[i].color = defaultStarColor;
        }
    }

    IEnumerator ChangeEnumerator()
    {
        // DOComplete and then DOKill end any running fade before the new fade out starts.
        tutorialText.txt.DOComplete();
        tutorialText.txt.DOKill();
        tutorialText.txt.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // The text is swapped while invisible, 0.2 s into the fade out; stars and keys share the
        // same page index.
        tutorialText.ChangeLocalizedValue(keys[scrollRect.minButtonNum], null, null);
        tutorialText.txt.DOFade(1, 0.2f);
    }

}
