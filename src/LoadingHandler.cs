/*
 * Drives the loading screen. A coroutine started in Start polls every LoadableObject until all
 * report ready, then fires onLoadSuccess. Meanwhile, loaders call IncrementMaxElements and
 * IncrementReadyElements so the fill image and percentage text show progress. The failure methods
 * zero the ready count and raise their own events but leave that polling coroutine running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class LoadingHandler : ExpiringSingleton<LoadingHandler>
{
    public Text percentageText;
    public Image graphicPercent;

    public int maxElements;

    public int currentReadyElements;

    public LoadableObject[] loadableObjects;

    [Space(12)]
    public UnityEvent onLoadSuccess = new UnityEvent();
    public UnityEvent onServerFailed = new UnityEvent();
    public UnityEvent onLocalFailed = new UnityEvent();

    public override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        BeginLoad();
    }

    public void BeginLoad()
    {
        StartCoroutine(AppLoading());
    }

    public void InterruptLoading(){
        // Only the ready count is zeroed; maxElements and the displayed graphics stay as they are
        // until the next update.
        currentReadyElements=0;
    }

    public void IncrementMaxElements(int amount){
        maxElements+=amount;
        UpdateGraphics();
    }

    public void IncrementReadyElements()
    {
        currentReadyElements++;
        UpdateGraphics();
    }

    public void LocalFilesFailed()
    {
        InterruptLoading();
        onLocalFailed.Invoke();
    }

    public void ServerDataFetchFailed()
    {
        InterruptLoading();
        onServerFailed.Invoke();
    }

    private void ResetLoading(){
        UpdateGraphics();
        currentReadyElements=0;
    }

    private void UpdateGraphics()
    {
        // Example: 3 ready of 8 gives a fill of 0.375 and the text "38", since 37.5 is rounded.
        graphicPercent.fillAmount = Utilities.ConvertTo01(currentReadyElements,maxElements);
        percentageText.text = Mathf.Round(Utilities.ConvertTo01(currentReadyElements, maxElements) * 100).ToString();
    }

    private IEnumerator AppLoading()
    {
        // Each pass checks one object per frame, so with 4 objects a pass takes at least 4 frames.
        // A pass in which every object is ready ends the loop, and an empty array ends it on the
        // first pass.
        while(true)
        {
            bool readyCheck=true;

            for(int i = 0; i < loadableObjects.Length; i++)
            {
                if(!loadableObjects[i].itemReady)
                {
                    readyCheck=false;
                }
                yield return null;
            }

            if(readyCheck)break;

            yield return null;
        }
        onLoadSuccess.Invoke();
        Debug.Log("Everything ready, Loading App");
    }
}
