/*
 * Runs the intro splash and, alongside it, decides which content the game starts with.
 * OnScreenPushed starts two coroutines at once: IntroSequence fades the splash and sets
 * isTransitionReady, while GetSeasons loads the local season index, requests the online index, and
 * downloads generic data. GetSeasons then compares what exists locally with what came online, and
 * ends in one of three outcomes: request an update, load local seasons and images, or fall back to
 * default data or a failure event. Every outcome that changes screens first waits for
 * isTransitionReady, so the splash always finishes before the next screen appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;

public class Intro_Controller : MonoBehaviour {

    [SerializeField] Image splashImage;
    [SerializeField] ElnoVik.UIStack.OverlayUIStackManager uIStackManager;
    [SerializeField] GameController _gameController;
    [SerializeField] LanguageScriptableObject _languageData;

    /// <summary>
    /// Base URL for the season index; GetSeasons appends "?language_code=" and the current
    /// language.
    /// </summary>
    [SerializeField] string requestSeasonsURL;
    [SerializeField] string genericDataRequestURL;

    /// <summary>
    /// Holds the season index read from persistent storage; CheckForSeasons walks its entries to
    /// load each season file.
    /// </summary>
    [SerializeField] KZSeasonsGroupScriptableObject localSeasonsData;
    /// <summary>
    /// Holds the online season index, or a copy of the local index when the request fails; its
    /// Last_mod is compared against the local one.
    /// </summary>
    [SerializeField] KZSeasonsGroupScriptableObject internetSeasonsData;

    [SerializeField] KZGenericDataSetScriptableObject defaultGenericData;
    /// <summary>
    /// Live generic data: filled from the download, from the saved file, or from defaultGenericData
    /// on failure, then indexed with PopulateDictionary.
    /// </summary>
    [SerializeField] KZGenericDataSetScriptableObject inGameGenericData;


    [SerializeField] KZSeasonPack inGameSeasonPack;

    [SerializeField] SetDefaultData defaultSetter; 

    [SerializeField] RoboRyanTron.Unite2017.Events.GameEvent OnDownloadFailed;

    [SerializeField] KZCachedImagePack defaultImagePack; 
    /// <summary>
    /// The splash fade-in tween, kept so GetSeasons can wait until it stops playing.
    /// </summary>
    Tweener _currentTweener;

    [SerializeField] Image introFlag;

    /// <summary>
    /// Becomes true about four seconds after the sequence starts (a 3 s hold plus a 1 s fade-out);
    /// the screen-changing coroutines poll it every frame.
    /// </summary>
    bool isTransitionReady = false; 

    public void OnScreenPushed()
    {
        
        StartCoroutine(IntroSequence());

        // Cleared before the request so an earlier run's index cannot be mistaken for fresh online
        // data.
        internetSeasonsData.Reset();
        StartCoroutine(GetSeasons());
    }

    private IEnumerator IntroSequence()
    {
        isTransitionReady = false; 
        _currentTweener = splashImage.DOFade(1f, 1f);
        splashImage.transform.DOScale(Vector3.one * 1.2f, 1f);
        yield return new WaitForSeconds(3f);
        splashImage.DOFade(0f, 1f);
        yield return new WaitForSeconds(1f);
        Debug.Log("IS TRANSITION READY");
        isTransitionReady = true;
        introFlag.DOFade(1f, 0.5f);

    }

    /// <summary>
    /// When the request fails, internetSeasonsData mirrors the local index, so later code can read
    /// it either way.
    /// </summary>
    IEnumerator GetSeasons()
    {
        //LOAD LOCAL SEASONS STUFF AND ASSIGN SO ITS THERE BEFORE THE INTERNET REQUEST HAPPENS

        string file = KZSeasonGroup.GetFullFilename(_languageData.Language);

        bool b_doesLocalContentExists = ContentIO.ContentExists(Application.persistentDataPath, file);

        if (b_doesLocalContentExists)
        {
            Debug.Log("Local content for seasons exists, Load it");
            string headJSON = ContentIO.LoadContent(Application.persistentDataPath,file);
            KZSeasonGroup localSeasonMetaData= JsonUtility.FromJson<KZSeasonGroup>(headJSON);
            localSeasonsData.Feed(localSeasonMetaData);
        }
        else
        {
            Debug.LogWarning("No local season metadata");

        }

        // Set only on a successful reply; together with b_doesLocalContentExists it picks one of
        // the four branches below.
        bool b_IsInternetAvailable = false;

        string language = "language_code=" + _languageData.Language;
        string fullPath = requestSeasonsURL + "?" + language;
        Debug.Log("Requesting: " + fullPath);
        UnityWebRequest www = UnityWebRequest.Get(fullPath);
        // Five-second limit; on timeout the request counts as an error and the local index is
        // used.
        www.timeout = 5;
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            internetSeasonsData.Feed(localSeasonsData.Data);
            Debug.Log("Fed internetseasonsData data with localSeasoData : " + JsonUtility.ToJson(localSeasonsData));
        }
        else
        {
            Debug.Log("From uploaded, response");
            b_IsInternetAvailable = true; 
            string json = www.downloadHandler.text;
            KZSeasonGroup downloadedSeasonMetaData = JsonUtility.FromJson<KZSeasonGroup>(json);
            internetSeasonsData.Feed(downloadedSeasonMetaData);
        }
        www.Dispose();


        Debug.Log("LOCAL? " + b_doesLocalContentExists + " INT? "+ b_IsInternetAvailable);
        // Runs before the branch choice, so on success the generic JSON has already been saved
        // under the same directory and filename that TryToRunWithLocalContent checks later.
        yield return DownloadGeneralData();

        if (b_doesLocalContentExists && b_IsInternetAvailable)
        {
            // A strictly newer online stamp triggers an update. For example, online 5 against
            // local 3 updates, while an equal stamp of 5 keeps local content.
            bool b_isDataNewer = internetSeasonsData.Data.Last_mod > localSeasonsData.Data.Last_mod;
            Debug.Log("INT: " + internetSeasonsData.Data.Last_mod + " VS loc: " + localSeasonsData.Data.Last_mod);
            Debug.Log("isNewer: " + b_isDataNewer);
            if (b_isDataNewer)
            {
                yield return TryOnNeedsUpdate();
            }
            else
            {
                Debug.Log("Existe local y no necesita actualizarse " +_languageData.Language);
                yield return TryToRunWithLocalContent(b_IsInternetAvailable);
            }
        }
        else if (!b_doesLocalContentExists && b_IsInternetAvailable)
        {
            Debug.Log("ACtualiza "+ _languageData.Language);
            // Used only when nothing is stored locally; it holds the update until the splash
            // fade-in tween has stopped.
            while (_currentTweener.IsPlaying())
            {
                yield return new WaitForEndOfFrame();
            }
            yield return TryOnNeedsUpdate();
        }
        else if (b_doesLocalContentExists && !b_IsInternetAvailable)
        {
            Debug.Log("Existe local pero no intenet" + _languageData.Language);
            yield return TryToRunWithLocalContent(b_IsInternetAvailable);
        }
        else
        {
            Debug.Log("NO LOCAL, NO INT " + _languageData.Language);
            yield return TryToLoadDefaultLanguageData();
        }

    }

    /// <summary>
    /// Local seasons need generic data too. If that file is missing, the game updates when online
    /// or falls back to defaults when offline, and season loading is skipped.
    /// </summary>
    IEnumerator TryToRunWithLocalContent(bool hasInternet)
    {
        //RUNNING WITH LOCAL CONTENT ALSO HAS TO CHECK FOR GENERIC CONTENT. 

        yield return new WaitForEndOfFrame();

        bool doesGenericContentExist = ContentIO.ContentExists(Application.persistentDataPath, inGameGenericData.GetFilename(_languageData.Language));

        Debug.Log(inGameGenericData.GetFilename(_languageData.Language));
        Debug.Log(doesGenericContentExist);

        if (!doesGenericContentExist && hasInternet)
        {
            Debug.Log("Generic does not exist, but there is internet");
            yield return TryOnNeedsUpdate();
            yield break;
        }
        else if (!doesGenericContentExist && !hasInternet)
        {
            Debug.Log("Generic does not exist, but there is NO internet");
            yield return TryToLoadDefaultLanguageData();
            yield break;
        }
        else
        {
            string genericJSON = ContentIO.LoadContent(Application.persistentDataPath, inGameGenericData.GetFilename(_languageData.Language));
            KZGenericDataSet localGenericData = JsonUtility.FromJson<KZGenericDataSet>(genericJSON);
            inGameGenericData.Feed(localGenericData);
            inGameGenericData.PopulateDictionary();
            Debug.Log("LOADED GENERIC DATA");
            yield return new WaitForEndOfFrame();
        }
        yield return CheckForSeasons(hasInternet);
    }


    /// <summary>
    /// Builds the in-game season pack from local files. The first missing season file or image
    /// stops the loop and hands off to an update (online) or to the default fallback (offline).
    /// Only seasons whose files and every image resolved are added to the pack.
    /// </summary>
    private IEnumerator CheckForSeasons(bool hasInternet)
    {
        // Cleared first so seasons from a previous run are not added twice.
        inGameSeasonPack.Reset();

        Debug.Log("Checkign seasons, in local seasons data there are " + localSeasonsData.Data.Count);
        KZSeasonScriptableObject[] localSeasons = new KZSeasonScriptableObject[localSeasonsData.Data.Entries.Length];
       
        for (int i = 0; i < localSeasonsData.Data.Entries.Length; i++)
        {
            // A fresh instance per entry, so each season's data is fed into its own object.
            localSeasons[i] = ScriptableObject.CreateInstance("KZSeasonScriptableObject") as KZSeasonScriptableObject;
            

            KZSeasonMetaData checkedSeason = localSeasonsData.Data.Entries[i];
            Debug.Log(checkedSeason.GetFileName(_languageData.Language));
            if (ContentIO.ContentExists(Application.persistentDataPath, checkedSeason.GetFileName(_languageData.Language)))
            {
                Debug.Log("Local content for SeasonID"+checkedSeason.ID+" EXISTS");
                string json = ContentIO.LoadContent(Application.persistentDataPath, checkedSeason.GetFileName(_languageData.Language));
                Debug.Log(json);

                KZSeasonData localSeasonData = JsonUtility.FromJson<KZSeasonData>(json);
                localSeasons[i].Feed(localSeasonData);
            }
            else
            {
                Debug.LogWarning("File " + checkedSeason.GetFileName(_languageData.Language) + " Does not exist");
                if (hasInternet)
                {
                    Debug.Log("Triggered update because file did not exist and we have internet");
                    yield return TryOnNeedsUpdate();
                    yield break;
                }
                else
                {
                    Debug.Log("TODO: LOAD DEFAULT becase file does not exist, and we do not have internet.");
                    yield return TryToLoadDefaultLanguageData();
                    yield break;
                }

            }

            Debug.Log("Checking images");
            // Rebuilt on every season pass; it lets IsPrecached and RequestImage look images up by
            // hash.
            defaultImagePack.MakeIntoADict();
            for (int j = 0; j < localSeasons[i].Data.Entries.Length; j++)
            {
                KZFactData currentEntry = localSeasons[i].Data.Entries[j];

                // Bundled images take priority, and only hashes missing from the pack are read
                // from persistent storage.
                if (defaultImagePack.IsPrecached(currentEntry.Image_Hash))
                {
                    Texture2D previouslyLoadedImage = defaultImagePack.RequestImage(currentEntry.Image_Hash);
                    currentEntry.SetImageTexture(previouslyLoadedImage);
                }
                else
                {
                    if (ContentIO.ContentExists(Application.persistentDataPath, currentEntry.GetImageFilename(_languageData.Language)))
                    {
                        Texture2D localImage = ContentIO.LoadImage(Application.persistentDataPath, currentEntry.GetImageFilename(_languageData.Language));
                        currentEntry.SetImageTexture(localImage);
                    }
                    else
                    {
                        if (hasInternet)
                        {
                            yield return TryOnNeedsUpdate();
                            yield break;
                        }
                        else
                        {
                            Debug.Log("TODO: LOAD DEFAULT");
                            yield return TryToLoadDefaultLanguageData();
                            yield break;
                        }
                    }
                }
            }

            // Reached only once every entry of this season has a texture.
            inGameSeasonPack.AddSeasonData(localSeasons[i].Data);
        }

        Debug.Log("everything loaded successfully");
        // Runs once after all seasons are added, before the first screen is chosen.
        inGameSeasonPack.SetFactProgress();
        yield return TryDetermineFirstScreen();


    }

    /// <summary>
    /// Waits for the splash to finish, then one more frame, before asking the game controller to
    /// update.
    /// </summary>
    IEnumerator TryOnNeedsUpdate()
    {
        while (!isTransitionReady)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        _gameController.OnGameNeedsUpdate();
    }


    /// <summary>
    /// When the selected language is the default one, built-in data is applied and the game starts.
    /// Any other language cannot fall back, so the download-failed event is raised after the splash
    /// ends.
    /// </summary>
    IEnumerator TryToLoadDefaultLanguageData()
    {

        yield return new WaitForEndOfFrame();
        if (_languageData.IsDefault())
        {
            defaultSetter.DoSetDefaultData();
            yield return TryDetermineFirstScreen();
            yield break;

        }
        else
        {
            while (!isTransitionReady)
            {
                yield return new WaitForEndOfFrame();
            }
            OnDownloadFailed.Raise();
        }

    }

    IEnumerator TryDetermineFirstScreen()
    {
        while (!isTransitionReady)
        {
            yield return new WaitForEndOfFrame();
        }
        _gameController.DetermineFirstScreen();

    }

    /// <summary>
    /// Fetches generic data for game_id 2. With language "en" the query becomes
    /// "?format=json&amp;game_id=2&amp;language_code=en". The JSON is saved locally only when it
    /// contains entries.
    /// </summary>
    IEnumerator DownloadGeneralData()
    {
        Debug.Log("DOWNLOADING GENERIC DATA");

        string format = "format=json";
        string game = "&game_id=2";
        string language = "&language_code="+_languageData.Language;
        string fullPath = genericDataRequestURL + "?" + format + game+language;

        Debug.Log(language);
        UnityWebRequest www = UnityWebRequest.Get(fullPath);
        www.timeout = 5;
        Debug.Log("DOWNLOADING "+fullPath);
        yield return www.SendWebRequest();

        // On a failed request the default set is used and nothing is saved, and GetSeasons
        // continues its branch choice.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            www.Dispose();
            inGameGenericData.Feed(defaultGenericData.DataSet);
            inGameGenericData.PopulateDictionary();
        }
        else
        {
            Debug.Log("GOT GENERIC DATA");

            string json = www.downloadHandler.text;
            Debug.Log(www.downloadHandler.text);
            www.Dispose();
            KZGenericDataSet receivedGenericDataSet = JsonUtility.FromJson<KZGenericDataSet>(json);
            Debug.Log("ENTRIES: " + receivedGenericDataSet.Entries.Length);
            // An empty answer counts as failure: defaults are fed and the event is raised here once
            // the splash is done; the screen change it brings ends GetSeasons.
            if (receivedGenericDataSet.Entries.Length <= 0)
            {
                Debug.Log("THERE IS NO GENERIC DATA!, assign default and go to internet issues");
                inGameGenericData.Feed(defaultGenericData.DataSet);
                inGameGenericData.PopulateDictionary();
                while (!isTransitionReady)
                {
                    yield return new WaitForEndOfFrame();
                }
                OnDownloadFailed.Raise();
                yield break;
            }


            Debug.Log("FEEDING GENERIC DATA FROM THE INTERNET");
            Debug.Log(json);
            inGameGenericData.Feed(receivedGenericDataSet);
            inGameGenericData.PopulateDictionary();

            // The raw downloaded text is stored, so TryToRunWithLocalContent can parse it back
            // later.
            ContentIO.SaveContentFile(Application.persistentDataPath, inGameGenericData.GetFilename(_languageData.Language), json);
       

        }


    }



}
