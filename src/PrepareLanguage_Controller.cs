/*
 * Downloads and caches the content for the current language, then fills the in-game data and
 * advances a progress flag. OnPopped restarts the whole run: generic data first, then the season
 * list, then each season's facts and their images, in that order. Each stage raises
 * OnDownloadFailed when a request fails. Success is raised only after every season and image has
 * been resolved and the season list has been saved to persistent storage.
 */
using System.Collections;
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.Networking;

public class PrepareLanguage_Controller : MonoBehaviour {

    [SerializeField]
    private KZSeasonsGroupScriptableObject localSeasonsMetaData;

    [SerializeField]
    private KZSeasonsGroupScriptableObject internetSeasonsMetaData;

    [SerializeField]
    private KZGenericDataSetScriptableObject localGenericData;

    [SerializeField]
    private KZGenericDataSetScriptableObject inGameGenericData;

    [SerializeField]
    private KZGenericDataSetScriptableObject defaultGenericData;

    [SerializeField]
    private KZSeasonPack inGameSeasonPack;

    [SerializeField]
    private LanguageScriptableObject _languageData;

    [SerializeField]
    private PercentageFlagView percentageFlag;

    [SerializeField]
    private FactzProgress factProgressContainer;

    [SerializeField]
    private GameEvent OnDownloadFailed;

    [SerializeField]
    private GameEvent OnDownloadSuccess;

    [SerializeField]
    private KZCachedImagePack defaultImagePack;

    [SerializeField]
    private string requestSeasonsURL;

    [SerializeField]
    private string genericDataRequestURL = "https://facts-api.example/api/genericdata/";

    [SerializeField]
    private string seasonFactsURL = "https://facts-api.example/api/facts/";

    public void OnPopped() {
        ResetDownloadProcess();
    }

    private void ResetDownloadProcess() {
        // Stopping any earlier run first keeps two downloads from feeding the same season pack and
        // progress flag at once.
        StopAllCoroutines();
        percentageFlag.Reset();
        StartCoroutine(DownloadAndProcessData());
        // The coroutine runs synchronously only until its first web request yields, so this reset
        // still happens before any season is added to the pack.
        inGameSeasonPack.Reset();
    }

    private IEnumerator DownloadAndProcessData() {
        // Runs once per download, before any IsPrecached or RequestImage lookup further down.
        defaultImagePack.MakeIntoADict();
        Debug.Log("Download and process Data");
        yield return DownloadGeneralData();
        yield return CompareSeasonsData();
    }

    private IEnumerator DownloadGeneralData() {
        string format = "format=json";
        string game = "&game_id=2";
        string language = "&language_code=" + _languageData.Language;
        string fullPath = genericDataRequestURL + "?" + format + game + language;
        Debug.Log(language);
        UnityWebRequest www = UnityWebRequest.Get(fullPath);
        // UnityWebRequest.timeout is in seconds, so a server that does not answer within 5 seconds
        // counts as a network error.
        www.timeout = 5;
        Debug.Log("DOWNLOADING " + fullPath);
        yield return www.SendWebRequest();
        // On a failed request this method does not stop. It raises the failure event and falls
        // through to fill the in-game data from whatever localGenericData already holds. The
        // caller then still goes on to the season requests.
        if (www.isNetworkError || www.isHttpError) {
            Debug.Log(www.error);
            www.Dispose();
            OnDownloadFailed.Raise();
        } else {
            Debug.Log("From uploaded, response");
            string result = www.downloadHandler.text;
            Debug.Log(www.downloadHandler.text);
            www.Dispose();

            KZGenericDataSet dataParsed = JsonUtility.FromJson<KZGenericDataSet>(result);
            Debug.Log("ENTRIES: " + dataParsed.Entries.Length);
            // An empty entry list swaps in the default data set and raises the failure event. The
            // yield break ends only this nested coroutine, so DownloadAndProcessData still
            // continues to CompareSeasonsData.
            if (dataParsed.Entries.Length <= 0) {
                Debug.Log("THERE IS NO GENERIC DATA!, assign default and go to internet issues");
                inGameGenericData.Feed(defaultGenericData.DataSet);
                inGameGenericData.PopulateDictionary();
                OnDownloadFailed.Raise();
                yield break;
            }
            localGenericData.Feed(dataParsed);
            // The raw response text, not a re-serialized copy, is written under a filename that
            // depends on the language.
            ContentIO.SaveContentFile(Application.persistentDataPath, localGenericData.GetFilename(_languageData.Language), result);
            // Generic data takes the first 10% of the flag; the seasons loop shares out the
            // remaining 90%.
            percentageFlag.SetFill(0.1f);
        }
        // On success this copies the data just fed into localGenericData; PopulateDictionary must
        // follow every Feed of the in-game set.
        inGameGenericData.Feed(localGenericData.DataSet);
        inGameGenericData.PopulateDictionary();
    }

    private IEnumerator CompareSeasonsData() {
        // ** INIT Request URL
        string seasonsLangCode = "language_code=" + _languageData.Language;
        string seasonsFullPath = requestSeasonsURL + "?" + seasonsLangCode;
        Debug.Log("Requesting: " + seasonsFullPath);
        UnityWebRequest seasonWWW = UnityWebRequest.Get(seasonsFullPath);
        seasonWWW.timeout = 5;
        yield return seasonWWW.SendWebRequest();
        // If this request fails, the run stops here, as it does for a failed season below.
        if (seasonWWW.isNetworkError || seasonWWW.isHttpError) {
            Debug.Log(seasonWWW.error);
            seasonWWW.Dispose();
            OnDownloadFailed.Raise();
            yield break;
        } else {
            Debug.Log("From uploaded, response");
            string result = seasonWWW.downloadHandler.text;
            seasonWWW.Dispose();
            KZSeasonGroup downloadedSeasonMetaData = JsonUtility.FromJson<KZSeasonGroup>(result);
            internetSeasonsMetaData.Feed(downloadedSeasonMetaData);
        }

        Debug.Log("comparing seasons");
        // Both arrays are sized by the downloaded season count and filled at the same index i
        // inside the loop.
        KZSeasonScriptableObject[] internetSeasons = new KZSeasonScriptableObject[internetSeasonsMetaData.Data.Count];
        KZSeasonScriptableObject[] localSeasons = new KZSeasonScriptableObject[internetSeasonsMetaData.Data.Count];
        // Each season gets an equal share of 90%, e.g. 3 seasons give 0.3 each.
        float progress = 0.90f / internetSeasonsMetaData.Data.Count;
        Debug.Log("There are " + internetSeasons.Length + " Seasons");

        // The failure event is raised when the server lists no seasons, and nothing is saved.
        if (internetSeasons.Length <= 0) {
            OnDownloadFailed.Raise();
            yield break;
        }

        for (int i = 0; i < internetSeasonsMetaData.Data.Count; i++) {
            KZSeasonMetaData seasonInfo = internetSeasonsMetaData.Data.Entries[i];
            string language = "language_code=" + _languageData.Language;
            // The format "0" writes the ID with no decimal places, e.g. 12 as "12".
            string season = "season_id=" + seasonInfo.ID.ToString("0");
            string fullPath = seasonFactsURL + "?" + language + "&" + season;
            //** Get Season
            UnityWebRequest www = UnityWebRequest.Get(fullPath);
            www.timeout = 5;
            Debug.Log(fullPath);
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
                www.Dispose();
                OnDownloadFailed.Raise();
                yield break;
            } else {
                Debug.Log("From uploaded, response");
                string result = www.downloadHandler.text;
                www.Dispose();
                KZSeasonData dataParsed = JsonUtility.FromJson<KZSeasonData>(result);
                internetSeasons[i] = ScriptableObject.CreateInstance("KZSeasonScriptableObject") as KZSeasonScriptableObject;
                localSeasons[i] = ScriptableObject.CreateInstance("KZSeasonScriptableObject") as KZSeasonScriptableObject;
                internetSeasons[i].Feed(dataParsed);
                Debug.Log(JsonUtility.ToJson(internetSeasons[i]));
                // The existence check and the load use Application.dataPath, while a missing file
                // is saved under Application.persistentDataPath.
                if (ContentIO.ContentExists(Application.dataPath, internetSeasons[i].GetFileName(_languageData.Language))) {
                    Debug.Log("Local content for SeasonID" + internetSeasons[i].Data.Season_ID + " EXISTS");
                    string localContent = ContentIO.LoadContent(Application.dataPath, internetSeasons[i].GetFileName(_languageData.Language));
                    localSeasons[i].Feed(JsonUtility.FromJson<KZSeasonData>(localContent));
                } else {
                    Debug.Log("Content does not exist");
                    localSeasons[i].Feed(internetSeasons[i].Data);
                    ContentIO.SaveContentFile(Application.persistentDataPath, localSeasons[i].GetFileName(_languageData.Language), result);
                }
            }

            // Waiting for the end of the frame lets a frame render between steps, so the progress
            // flag visibly moves.
            yield return new WaitForEndOfFrame();


            //download the images
            float microProgress = progress / internetSeasons[i].Data.Entries.Length;
            for (int j = 0; j < internetSeasons[i].Data.Entries.Length; j++) {
                KZFactData currentEntry = internetSeasons[i].Data.Entries[j];
                // The image source is picked in order: the precached default pack, then a file
                // saved earlier under the persistent path, then a download that is saved for later
                // runs.
                if (defaultImagePack.IsPrecached(currentEntry.Image_Hash)) {
                    Texture2D precachedImage = defaultImagePack.RequestImage(currentEntry.Image_Hash);
                    currentEntry.SetImageTexture(precachedImage);
                } else if (ContentIO.ContentExists(Application.persistentDataPath, currentEntry.GetImageFilename(_languageData.Language))) {
                    Texture2D localImage = ContentIO.LoadImage(Application.persistentDataPath, currentEntry.GetImageFilename(_languageData.Language));
                    currentEntry.SetImageTexture(localImage);
                } else {
                    Debug.Log("Downloadind ID: " + currentEntry.ID + " URL: " + currentEntry.ImageURL);
                    using (WWW imagewww = new WWW(currentEntry.ImageURL)) {
                        yield return imagewww;
                        if (!string.IsNullOrEmpty(imagewww.error)) {
                            Debug.LogError(imagewww.error + " With image " + currentEntry.ID + " " + currentEntry.ImageURL);
                            // A single failed image aborts the whole run. Seasons already added to
                            // inGameSeasonPack stay there, and the season list is not saved.
                            OnDownloadFailed.Raise();
                            yield break;
                        } else {
                            Debug.Log("Successfully downloaded " + currentEntry.ID);
                            //load the image into local and scriptableobject
                            Texture2D downloadedImage = imagewww.texture;
                            ContentIO.SaveImage(Application.persistentDataPath, currentEntry.GetImageFilename(_languageData.Language), downloadedImage);
                            currentEntry.SetImageTexture(downloadedImage);
                        }
                    }
                }
                percentageFlag.IncreaseFill(microProgress);
                yield return new WaitForEndOfFrame();
            }
            // A season enters the in-game pack only after every one of its entries has a texture
            // set.
            inGameSeasonPack.AddSeasonData(internetSeasons[i].Data);
        }

        // The season list is written only after every season succeeded, so a partial run never
        // replaces the saved list.
        string jsonMetaData = JsonUtility.ToJson(internetSeasonsMetaData.Data);
        string file = KZSeasonGroup.GetFullFilename(_languageData.Language);
        ContentIO.SaveContentFile(Application.persistentDataPath, file, jsonMetaData);
        inGameSeasonPack.SetFactProgress();
        // The one-second pause before success leaves the full progress flag visible before
        // listeners react.
        yield return new WaitForSeconds(1.0f);
        OnDownloadSuccess.Raise();
        yield return null;
    }
}
