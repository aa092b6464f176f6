/*
 * Fills cardDictionary with each card's word string, keyed by the card id, from a local JSON cache
 * or from the server. BeginCardLoad picks the path: if the cache holds every id in allCardsID it
 * runs LoadLocalCardData, which compares each server copy's last_mod and re-caches the changed
 * ones; otherwise BeginDataProcess downloads the cards one after another through
 * LoadServerCardData. Downloaded cards go through TryCacheEntry, which updates the dictionary and
 * the file via GameCardCache. Success marks the LoadableObject ready and raises onLoadSuccess,
 * while failure stops both coroutines and invokes onLoadFail. currentlyOccupied tells
 * WaitUntilCardFinish when a card is being written.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.Events;
using System;
using Localization.Core;
using Localization.Data;
using UnityEngine.Networking;

[RequireComponent(typeof(LoadableObject))]
public class CardManager : ExpiringSingleton<CardManager>
{
    /// <summary>
    /// Holds the single-card download; LoadServerCardData sets it back to null when it finishes,
    /// which is what BeginDataProcess waits for before starting the next card.
    /// </summary>
    private Coroutine loadProcess;
    private Coroutine mainProcess;
    private LoadableObject loadableObject;

    /// <summary>
    /// Request URLs append the card's middle value straight onto this prefix, then the diff,
    /// format, language_code and mod parameters, so the prefix ends where that value belongs.
    /// </summary>
    public string serverURL = string.Empty;
    public int totalCards;

    public GameEvent onLoadSuccess;
    
    //if file is currently being used
    public static bool currentlyOccupied = false;

    
    public Dictionary<string, string> cardDictionary = new Dictionary<string, string>();
    public UnityEvent onLoadFail = new UnityEvent();

    /// <summary>
    /// Entries are separated by ';' and each is 'difficulty|category|modality', the same order
    /// GameCard uses to build its lookup key; for example '1|3|0' requests category 3 with diff=1
    /// and mod=0.
    /// </summary>
    static public readonly string allCardsID =
        "0|1|2;0|0|3;0|1|1;0|2|1;0|1|0;1|3|0;0|4|0;0|2|0;0|5|0;0|6|0;1|1|0;1|6|0;2|0|3;2|4|0;2|6|0";

    public override void Awake()
    {
        base.Awake();
        loadableObject = GetComponent<LoadableObject>();
        // The string has 15 entries, so 15 is passed to SetMaxObjAmount.
        totalCards = allCardsID.Split(';').Length;
        // The error state is reset on each Awake, which also re-enables the server update check
        // that a DataPatchFailed would otherwise skip.
        DownloadErrorHandler.dataLoadError = DataLoadError.Unknown;
        loadableObject.SetMaxObjAmount(totalCards);
        
    }

    public void BeginCardLoad()
    {
        bool isAnyCardMissing = false;
        // The cache is loaded here only to test completeness: a single id that is absent or has
        // empty words sends the whole load to the server, even though other cards are cached.
        if (CacheDatabase.CacheExists("gamePages"))
        {
            //load data from local
            LoadLocalData();

            //check to see if any fields are empty, probably because of modification of pages
            var cardIDContent = allCardsID.Split(';');

            for (int i = 0; i < cardIDContent.Length; i++)
            {
                //if any one of the array is empty, we need to grab it from server
                if (string.IsNullOrEmpty(GetCardContent(cardIDContent[i])))
                {
                    isAnyCardMissing = true;
                }
            }
        }

        //finally
        if (isAnyCardMissing)
        {
            Debug.Log("Missing card, download required.");
        }


        // The cache is used only when it exists and holds every card; otherwise every card is
        // downloaded again.
        if (CacheDatabase.CacheExists("gamePages") && !isAnyCardMissing)
        {
            mainProcess = StartCoroutine(LoadLocalCardData());
        }
        else
        {
            //fetch data from server
            mainProcess = StartCoroutine(BeginDataProcess());
        }

      
    }

    public void StopAllLoading()
        {
            Debug.Log("Card manager load stopped, ready items reset");

            // Both coroutines are stopped and cleared so a later BeginCardLoad starts from null
            // handles.
            if (loadProcess != null) StopCoroutine(loadProcess);
            loadProcess = null;

            if (mainProcess != null) StopCoroutine(mainProcess);
            mainProcess = null;

            loadableObject.RevertItemReady();
        }

    IEnumerator BeginDataProcess()
        {
            Debug.Log("URL Card manager load started...");

            var apiFinalURL = string.Empty;

            var cardIDContent = allCardsID.Split(';');

            for (int i = 0; i < cardIDContent.Length; i++)
            {
                
                //check for internet before beginning any requests
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    DownloadErrorHandler.dataLoadError = DataLoadError.NoInternetConnection;
                    ServerFail();
                    yield break;
                }


                var cardCategorySplit = cardIDContent[i].Split('|');

                // For the entry '0|1|2' this gives serverURL +
                // "1&diff=0&format=json&language_code=" + the current localization + "&mod=2".
                apiFinalURL = serverURL+cardCategorySplit[1]+"&diff="+cardCategorySplit[0]+"&format=json&language_code="+ LocalizationManager.Instance.currentLocalization+"&mod="+cardCategorySplit[2];
                loadProcess = StartCoroutine(LoadServerCardData(apiFinalURL));
                // Cards download strictly one at a time; the next URL is built only once
                // LoadServerCardData has cleared loadProcess.
                yield return new WaitUntil(() => loadProcess == null); 
                    LoadingHandler.Instance.IncrementReadyElements();
            }

            Debug.Log("Game pages finished");
            ServerSuccess();
        }

    IEnumerator LoadServerCardData(string cardURL)
    {
        // currentlyOccupied is cleared in TryCacheEntry, or on an HTTP error below.
        currentlyOccupied = true;
        Debug.Log("Card data load on server started");

        var tmpGamePage = new GamePageData();

        Debug.Log(cardURL);
        UnityWebRequest www = UnityWebRequest.Get(cardURL);
        // UnityWebRequest timeouts are in seconds, so a card request that takes longer than 5
        // seconds counts as a network error.
        www.timeout = 5;
        yield return www.SendWebRequest();

        // An HTTP or network error on any card fails the whole load through ServerFail, with the
        // error recorded as Unknown.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError("json download had an error, src: " + cardURL+" aborting card load...\t" + www.error);
            DownloadErrorHandler.dataLoadError = DataLoadError.Unknown;
            currentlyOccupied = false;
            ServerFail();
        }
        else
        {
            Debug.Log("DOWNLOADED FROM SERVER");
            Debug.Log(www.downloadHandler.text);
            //assign every content of the www to our big class; a body that is no card keeps the
            //empty page, whose null id TryCacheEntry routes to CacheFail
            try { tmpGamePage = JsonUtility.FromJson<GamePageData>(www.downloadHandler.text) ?? tmpGamePage; }
            catch (ArgumentException) { }

            Debug.Log(www.url);
            yield return new WaitUntil(() => www.downloadHandler.isDone);

            // A null id from malformed JSON makes the dictionary throw an argument null exception,
            // which is caught and routed to CacheFail.
            TryCacheEntry(tmpGamePage.id, tmpGamePage.words, tmpGamePage.last_mod, 
                CacheFail, null);
        }
        www.Dispose();
        // Clearing the handle releases the WaitUntil in BeginDataProcess.
        loadProcess = null;
    }


    IEnumerator LoadLocalCardData()
    {
        Debug.Log("Local Card data load started");
        currentlyOccupied = true;
        
        // Set once any card has been re-cached, so the file is read again before the dictionary is
        // rebuilt.
        bool grabbedUpdateFromServer = false;
        
        // This path runs only after BeginCardLoad has seen the cache exist, so the file is
        // expected to be present.
        var gamePageFullData =
            JsonHelper.FromJson<GamePageData>(
                File.ReadAllText(CacheDatabase.CacheDirectory + "/gamePages.json"));
        
        //FIRST, CHEK INTERNET CONNECTION
        //SECOND, CHECK FOR SERVER CACHE CHEK (THIS COULD BE BAD FOR PERFORMANCE, BUT..)
        if (Application.internetReachability != NetworkReachability.NotReachable && DownloadErrorHandler.dataLoadError != DataLoadError.DataPatchFailed)
        {

            Debug.Log("Device connected to internet");
            //if we are connected to the internet, we'll peform a check, IF we have an actual copy of the file

            var apiFinalURL = string.Empty;

            var cardIDContent = allCardsID.Split(';');

            for (int i = 0; i < cardIDContent.Length; i++)
            {
                var cardCategorySplit = cardIDContent[i].Split('|');

                apiFinalURL = serverURL+cardCategorySplit[1]+"&diff="+cardCategorySplit[0]+"&format=json&language_code="+ LocalizationManager.Instance.currentLocalization+"&mod="+cardCategorySplit[2];
                UnityWebRequest www = UnityWebRequest.Get(apiFinalURL);
                www.timeout = 5;
                yield return www.SendWebRequest();

                // The first failed request ends the whole check; the cached data is used, and
                // DataPatchFailed is recorded so later loads skip the check.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log("Card page download had an error, src: " + apiFinalURL + "\t" + www.error);
                    DownloadErrorHandler.dataLoadError = DataLoadError.DataPatchFailed;
                    Debug.Log("Using local data");
                    grabbedUpdateFromServer = false;
                    www.Dispose();
                    break;
                }
                else
                {
                    GamePageData serverDataEntry = new GamePageData();
                    // A body that is no card keeps the empty entry, which matches no cached card.
                    try { serverDataEntry = JsonUtility.FromJson<GamePageData>(www.downloadHandler.text) ?? serverDataEntry; }
                    catch (ArgumentException) { }

                    yield return new WaitUntil(() => www.downloadHandler.isDone);
                    www.Dispose();

                    for (int j = 0; j < gamePageFullData.Length; j++)
                    {
                        
                        // A card is re-cached only when the ids match and last_mod differs; an
                        // equal last_mod, or a server id that is in no cached entry, leaves the
                        // cache untouched.
                        if (gamePageFullData[j].id.Equals(serverDataEntry.id) && !gamePageFullData[j].last_mod.Equals(serverDataEntry.last_mod))
                        {
                            Debug.Log("Found updated card file on server, updating... ID: "+serverDataEntry.id );
                            TryCacheEntry(serverDataEntry.id, serverDataEntry.words, serverDataEntry.last_mod, CacheFail, null);
                            grabbedUpdateFromServer = true;
                        }
                    }
                    
                    Debug.Log("Did not found any differences in local-server card files, continuing...");
                    // Runs once for each card checked, whether or not it was updated.
                    LoadingHandler.Instance.IncrementReadyElements();

                }
            }

        }else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No internet connection");
        }
        else
        {
            
            Debug.Log("Data Patch Failed");
        }

        Debug.Log("Card manager: outside of local-server data check");
        // TryCacheEntry has rewritten gamePages.json through GameCardCache, so the array read
        // before the check is stale.
        if (grabbedUpdateFromServer)
        {
            var stringsJson = File.ReadAllText(CacheDatabase.CacheDirectory + "/gamePages.json");
            gamePageFullData = JsonHelper.FromJson<GamePageData>(stringsJson);
            Debug.Log("Grabbed from server: ");
            Debug.Log(stringsJson);
        }
        
        var tmpListData = gamePageFullData.ToList(); //<-- we grab OUR local file, and check for updates on the server for each one OF THEM

        
        Debug.Log("Going on templist "+tmpListData.Count);
        // The dictionary is rebuilt from the file; when an id appears twice the later entry wins.
        cardDictionary.Clear();
        for (int i = 0; i < tmpListData.Count; i++)
        {
            
            if (cardDictionary.ContainsKey(tmpListData[i].id))
                cardDictionary[tmpListData[i].id] = tmpListData[i].words;
            else
                cardDictionary.Add(tmpListData[i].id, tmpListData[i].words);
        }

        currentlyOccupied = false;
        LocalSuccess();
    }

    void LoadLocalData()
    {
        Debug.Log("Loading default data...");

        var gamePageFullData = JsonHelper.FromJson<GamePageData>(File.ReadAllText(CacheDatabase.CacheDirectory + "/gamePages.json"));

        var tmpListData = gamePageFullData.ToList();

        cardDictionary.Clear();
        for (int i = 0; i < tmpListData.Count; i++)
        {
            // Duplicate ids overwrite, so the last entry in the file wins.
            if (cardDictionary.ContainsKey(tmpListData[i].id))
                cardDictionary[tmpListData[i].id] = tmpListData[i].words;
            else
                cardDictionary.Add(tmpListData[i].id, tmpListData[i].words);

        }
            
    }

    /// <summary>
    /// A missing key is logged and returned as an empty string, which BeginCardLoad and GameCard
    /// treat as a card with no content.
    /// </summary>
    public string GetCardContent(string key)
    {
        try
        {
            return cardDictionary[key];
        }
        catch (KeyNotFoundException)
        {
            Debug.LogWarning(key + " does not exists");
            return string.Empty;
        }


    }

    /// <summary>
    /// Mirrors the entry into cardDictionary first, so a null id throws before it reaches the disk,
    /// then writes it to disk. Only a null reference or argument null exception is caught, and any
    /// other exception propagates.
    /// </summary>
    void TryCacheEntry(string id, string words, string lastMod, Action fail, Action success)
    {
        Debug.Log("Try Cache");
        try {
            CacheEntryAbstractClass gameCacheEntry = new GameCardCache();

            string[] data = new[]
            {
                id,
                words,
                lastMod
                
            };

            Debug.Log(id);
            // The dictionary is updated before the disk write, so a null id throws here and
            // nothing is written.
            if (cardDictionary.ContainsKey(id))
                cardDictionary[id] = words;
            else
                cardDictionary.Add(id, words);

            gameCacheEntry.AddNewCacheEntry(data);

                success?.Invoke();
            // The flag is cleared on both the success and the caught-failure paths, releasing
            // WaitUntilCardFinish.
            currentlyOccupied = false;
        }
        catch (Exception e) when (e is NullReferenceException || e is ArgumentNullException)
        {
            Debug.LogError("No Card Found with the data grabbed from json URL, Aborting card load");
            fail?.Invoke();
            currentlyOccupied = false;
        }
        Debug.Log("Try Cache end");
    }

    /// <summary>
    /// Reached when a downloaded page yields no usable id; it stops loading like ServerFail but
    /// records NoInternetConnection as the error.
    /// </summary>
    void CacheFail()
    {
        Debug.Log("Fail cache");
        DownloadErrorHandler.dataLoadError = DataLoadError.NoInternetConnection;
        StopAllLoading();
        onLoadFail.Invoke();
    }

    /// <summary>
    /// Keeps whatever DataLoadError the caller set before calling it.
    /// </summary>
    void ServerFail()
    {
        Debug.Log("Fail server");
        StopAllLoading();
        onLoadFail.Invoke();
    }

    void ServerSuccess()
    {
        Debug.Log("Success server card");
        SetAllReady();
    }

    void LocalSuccess()
    {
        Debug.Log("Success local card");
        SetAllReady();
    }

    void LocalFail()
    {
        Debug.Log("Failed to get files locally");
        StopAllLoading();
        onLoadFail.Invoke();
    }

    /// <summary>
    /// Both the server and the local paths end here, marking the LoadableObject ready and raising
    /// the success event.
    /// </summary>
    void SetAllReady()
    {
        Debug.Log("SET ALL READY");
        loadableObject.SetItemReady();
        onLoadSuccess.Raise();
    }
}

/// <summary>
/// Keeps a coroutine suspended while CardManager.currentlyOccupied is true, that is, while a card
/// is being downloaded or written.
/// </summary>
public class WaitUntilCardFinish : CustomYieldInstruction
{
    public override bool keepWaiting
    {
        get
        {
            return CardManager.currentlyOccupied;
        }
    }
}
