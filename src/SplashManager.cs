/*
 * Runs the splash sequence only on the first SplashHandling call, which clears the static
 * showSplash; later calls go straight to OnInitFinished. The splash group fades in, waits and
 * fades out, while the logo scales and fades on its own timeline. OnInitFinished then fires, and
 * its default listener stops the group from blocking input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class SplashManager : ExpiringSingleton<SplashManager>
{
    public UnityEvent OnSplashStart = new UnityEvent();
    public static bool showSplash = true; //false after

    [Header("Init Variables")]
    public float fadingDuration;
    public float pauseDuration;
    public CanvasGroup splashCG;
    public UnityEvent OnInitFinished = new UnityEvent();

    private bool canSkipSplash;

    [Space(8)]
    [Header("Logo")]
    private float logoInitialSize;
    public float logoTargetSize;
    public Image logoImg;

    private Tween logoTween;
    Coroutine mainCoroutine;

    [SerializeField]CanvasGroup flagAnim;
    
    public override void Awake()
    {
        base.Awake();
        // Added in Awake, so every path to OnInitFinished (played, skipped or bypassed) also
        // disables input on the splash group.
        OnInitFinished.AddListener(DefaultOnInitEvents);
    }

    public void SplashHandling()
    {	
    	Debug.Log("called splash handle");
    	// Recorded before any tween so that ResetAll can scale the logo back.
    	logoInitialSize = logoImg.transform.localScale.x;
        OnSplashStart.Invoke();
        if(showSplash){
        	mainCoroutine = StartCoroutine(InitializeSplash());
        	showSplash = false;
    	}else{
            OnInitFinished.Invoke();
        }
    }

    public void SkipSplash()
    {
        // canSkipSplash and mainCoroutine are set only once InitializeSplash starts, so a skip
        // before that does nothing.
        if(!canSkipSplash)return;
        StopCoroutine(mainCoroutine);
        splashCG.DOKill();
        // Zero-duration fades apply the end value at once.
        splashCG.DOFade(0f,0);
        logoImg.DOKill();
        logoImg.DOFade(0,0);
        OnInitFinished.Invoke();
    }

    IEnumerator InitializeSplash()
    {
        canSkipSplash=true;
        flagAnim.DOFade(0f, 0.5f);
    	Tween splashTween = splashCG.DOFade(1,fadingDuration);
    	StartCoroutine(LogoBehaviour());
    	// With fadingDuration 1 and pauseDuration 2, the splash is fully visible at 1 s and fades
    	// out from 3 s to 4 s, while the logo starts fading out at 3.2 s.
    	yield return splashTween.WaitForCompletion();
    	yield return new WaitForSeconds(pauseDuration);
    	splashTween = splashCG.DOFade(0, fadingDuration);
    	yield return splashTween.WaitForCompletion();
        OnInitFinished.Invoke();
    }

    IEnumerator LogoBehaviour()
    {
    	logoImg.transform.DOScale(logoTargetSize,fadingDuration*4);
    	logoImg.DOFade(1,pauseDuration);
    	yield return new WaitForSeconds(pauseDuration*1.6f);
    	logoImg.DOFade(0,0.9f);
    }

    void DefaultOnInitEvents()
    {
        splashCG.interactable = false;
        splashCG.blocksRaycasts = false;
    }

    void ResetAll()
    {
        logoImg.DOComplete();
        logoImg.DOKill();
        splashCG.DOFade(0f,0f);
        logoImg.transform.DOScale(logoInitialSize,0f);
        logoImg.DOFade(0,0);
    }
}
