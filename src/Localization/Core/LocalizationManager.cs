/*
 * Loads the localized text and image entries for the current language and publishes them through
 * two static dictionaries. DataInit first makes sure the bundled es-mx cache has been copied into
 * persistent storage. It then either reads the language's cached JSON, optionally checking the
 * server for newer timestamps, or downloads the list from the server. Both paths end in
 * LocalizedDataLoading, which fills the dictionaries, reports progress to LoadingHandler, saves
 * server data through CacheableItem and finally sets canLocalize so waiting LocalizedObjects can
 * resolve their keys. Connection and patch-check failures stop the running process, clear
 * readiness and raise an event from which Retry can be offered.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Localization.Data;

namespace Localization.Core{
    /// <summary>
    /// Ensures GetComponent in Awake finds the LoadableObject that LoadingHandler polls.
    /// </summary>
    [RequireComponent(typeof(LoadableObject))]
    public class LocalizationManager : ExpiringSingleton<LocalizationManager>
    {
        /// <summary>
        /// Handle of the coroutine currently doing the load, so StopLoadingProcess can halt it when
        /// one step hands over to another.
        /// </summary>
        private Coroutine loadProcess;

        [SerializeField]
        private LanguageChanger languageChanger;

        /// <summary>
        /// Static, so any code can look values up without an instance; Start replaces both maps
        /// with empty ones so a new manager starts clean.
        /// </summary>
        public static Dictionary<string, string> d_localizedTexts = new Dictionary<string, string>();
        public static Dictionary<string, string> d_localizedImages = new Dictionary<string, string>();

        /// <summary>
        /// Overwritten in Awake by the language restored from PlayerPrefs; it also names the Cache_
        /// folder read from persistent storage.
        /// </summary>
        public string currentLocalization="es-mx";

        public string gameID="1";

        /// <summary>
        /// Awake appends the language and the game id query to whatever base is set here.
        /// </summary>
        public string serverURL=string.Empty;

        /// <summary>
        /// Static gate that LocalizedObject.Localize waits on; it becomes true in
        /// AllFinishedLoading and false again on StopLoadingProcess or OnDestroy.
        /// </summary>
        public static bool canLocalize = false;
        /// <summary>
        /// Static, so once RemovePatchCheck clears it, the server timestamp check stays off for
        /// later managers in the same session.
        /// </summary>
        public static bool checkForServerPatch = true;

        public UnityEvent onDataDownloadStart = new UnityEvent();
        public UnityEvent onDataLoadStart = new UnityEvent();

        /// <summary>
        /// Entries parsed from the cache or the server; LocalizedDataLoading walks this array.
        /// </summary>
        public DataEntry[] languageData;

        private LoadableObject loadableObject;

        [Space(8)]
        public UnityEvent onInternetFailed = new UnityEvent();
        public UnityEvent onLocalFailed = new UnityEvent();

        public UnityEvent onAllFinishedLoading = new UnityEvent();

        public override void Awake(){
            // The language must be restored before it is copied, because it decides both the cache
            // folder and the URL.
            languageChanger.LoadLanguage();
            currentLocalization = languageChanger.CURR_LANGUAGE;

            // Destroying a duplicate takes effect at the end of the frame, so the rest of Awake
            // still runs on it.
            base.Awake();
            loadableObject =GetComponent<LoadableObject>();
            string LANG_QUERY = "&game_id=" + gameID;
            // Example: with the default gameID "1" and language "en", the base URL gets
            // "en&game_id=1" appended. This happens once per instance.
            serverURL += currentLocalization + LANG_QUERY; 
        }

        private void Start()
        {
            // Clearing here also drops entries left by an earlier manager, since the maps are
            // static.
            d_localizedTexts = new Dictionary<string, string>();
            d_localizedImages = new Dictionary<string, string>();
            DataInit();
        }

        private void OnDestroy()
        {
            canLocalize = false;
        }

        /// <summary>
        /// A missing key is logged and yields an empty string rather than an exception; a type
        /// other than TEXT or IMAGE also yields an empty string.
        /// </summary>
        public string GetLocalizedValue(DlDataType dataType, string key){
            string tValue = string.Empty;
            try{
                switch(dataType){
                    case DlDataType.TEXT:
                        tValue = d_localizedTexts[key];
                        break;
                    case DlDataType.IMAGE:
                        tValue = d_localizedImages[key];
                        break;
                }

                return tValue;
            }
            catch(KeyNotFoundException){

                Debug.LogError("key is not present on the local cache or server. Aborting localization load... " + key);
                return string.Empty;
            }
        }

        private void DataInit(){
            // Zeroes LoadingHandler's ready count so that a retry restarts progress from nothing.
            LoadingHandler.Instance.InterruptLoading();
            Debug.Log("LocMan_Data init");

            // Runs before the cache check so the bundled es-mx files are in persistent storage
            // first.
            PrepareFirstLanguage();
            Debug.Log("LocMan_First language installed ");

            // With a cache present, the cached data is read and possibly patched; otherwise the
            // list is downloaded, with fromRetry false so errors count as first-attempt errors.
            if(HasLocalizationCache()){
                Debug.Log("LocMan_Will get data locally");
                loadProcess = StartCoroutine(GetDataLocally());
            }else{
                Debug.Log("LocMan_Will get data from server");
                loadProcess = StartCoroutine(GetDataFromURL(serverURL,false));
            }
        }
        /// <summary>
        /// Downloads the full entry list as JSON. fromRetry marks a download started by a detected
        /// server change, so any failure then is recorded as RetryChainFailed instead of
        /// NoInternetConnection or ClosedServer.
        /// </summary>
        private IEnumerator GetDataFromURL(string fileURL, bool fromRetry){
            Debug.Log("> GetDataFromURL");
            onDataDownloadStart.Invoke();

            // Reachability only reports whether a network is available, not whether the server
            // answers; the request errors below cover the latter.
            if(Application.internetReachability == NetworkReachability.NotReachable){
                Debug.Log("No internetxz!");
                DataConnectionFailed();
                DownloadErrorHandler.dataLoadError = fromRetry ? DataLoadError.RetryChainFailed : DataLoadError.NoInternetConnection;
                yield break;
            }

            UnityWebRequest www = UnityWebRequest.Get(fileURL);
            // Timeout is in seconds; a server that takes longer than 5 counts as a network error.
            www.timeout = 5;
            Debug.Log(">>>> Send time \t"+DateTime.Now);
            yield return www.SendWebRequest();
            Debug.Log(">>>> Res time \t"+DateTime.Now);

            // Check for errors
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("LocMan_image download had an error, src: " + fileURL + "\t" + www.isNetworkError + " " + www.isHttpError +" "+ www.error +" "+ www.downloadedBytes);
                www.Dispose();

                DownloadErrorHandler.dataLoadError = fromRetry ? DataLoadError.RetryChainFailed : DataLoadError.ClosedServer;
                
                DataConnectionFailed();
                yield break;
            }

            yield return new WaitUntil(() => www.downloadHandler.isDone);

            // Parsed before DataConnectionSuccess starts LocalizedDataLoading with fromServer
            // true, so every entry is also written to the cache.
            languageData = JsonHelper.FromJson<DataEntry>(www.downloadHandler.text);
            www.Dispose();
            DataConnectionSuccess();
        }

        /// <summary>
        /// Reads the cached JSON for the current language. If patch checks are on and a network is
        /// available, it compares that data with the server list by key and timestamp. Any mismatch
        /// switches to a full download through DownloadChanges; otherwise, including when offline,
        /// the cached data is loaded without saving.
        /// </summary>
        private IEnumerator GetDataLocally(){
            Debug.Log("> GetDataLocally");

            Debug.Log("LocMan_Trying to get app data from cache");
            Debug.Log("LocMan_LanguageData length "+languageData.Length);
            // Example: for "en" this reads persistentDataPath/Cache_en/ followed by
            // CacheDatabase.cacheFileName and ".json", the same file HasLocalizationCache tested.
            languageData = JsonHelper.FromJson<DataEntry>(File.ReadAllText(Application.persistentDataPath +"/Cache_"+ currentLocalization + "/" + CacheDatabase.cacheFileName + ".json"));

            yield return new WaitUntil(() => languageData.Length >= 0);

            if(checkForServerPatch){

                if(Application.internetReachability != NetworkReachability.NotReachable){
                    Debug.Log("LocMan_Device connected to internet");
                
                    UnityWebRequest www = UnityWebRequest.Get(serverURL);
                    www.timeout = 5;
                    Debug.Log(">>>> Send time \t"+DateTime.Now);
                    yield return www.SendWebRequest();
                    Debug.Log(">>>> Res time \t"+DateTime.Now);

                    // Check for errors
                    if (www.isNetworkError || www.isHttpError)
                    {
                        Debug.Log("LocMan_image download had an error, src: " + serverURL + "\t" + www.isNetworkError + " " + www.isHttpError +" "+ www.error);
                        www.Dispose();

                        // A failed patch check is reported as a local failure with
                        // DataPatchFailed, not as a connection failure.
                        DownloadErrorHandler.dataLoadError = DataLoadError.DataPatchFailed;
                        
                        LocalFilesFail();
                    }
                    else
                    {
                        DataEntry[] serverData = JsonHelper.FromJson<DataEntry>(www.downloadHandler.text);

                        yield return new WaitUntil(() => www.downloadHandler.isDone);

                        Debug.Log("Loc_Man: Got data from internet " + www.downloadHandler.text);
                        www.Dispose();

                        // Only keys present on both sides are compared. Local A=5, B=7 against
                        // server A=5, B=8, C=1 finds B differing and re-downloads. Against server
                        // A=5, C=1 nothing differs, because a key found only on the server does
                        // not trigger an update.
                        for(int i = 0; i < serverData.Length; i++)
                        {
                            for(int j = 0; j < languageData.Length; j++)
                            {
                                if(serverData[i].Key.Equals(languageData[j].Key))
                                {
                                    if(serverData[i].TimeStamp != languageData[j].TimeStamp)
                                    {
                                        Debug.Log("LocMan_Found updated file on server, updating...");

                                        DownloadChanges();
                                        // DownloadChanges has already started the download, so
                                        // this coroutine ends here instead of also loading the
                                        // cached data.
                                        yield break;
                                    }
                                }
                            }
                        } 

                        Debug.Log("LocMan_Did not found any differences in local-server files, continuing...");
                    }
                }
                else
                {
                    Debug.Log("LocMan_No internet connection");
                }
            }
               
            yield return new WaitUntil(() => languageData.Length >= 0);
            
            Debug.Log("Loc_Man: Find SuccessCallback");

            LocalFilesSuccess();
        }

        /// <summary>
        /// Publishes languageData into the dictionaries and reports each entry to LoadingHandler.
        /// With fromServer true it also writes texts and downloaded images to the cache with their
        /// timestamps.
        /// </summary>
        private IEnumerator LocalizedDataLoading(bool fromServer){
            onDataLoadStart.Invoke();

            Debug.Log("LocMan_Initiating Localization load Behaviour...");
        
            // SetMaxObjAmount counts only on its first call, so repeated loads keep the original
            // total.
            loadableObject.SetMaxObjAmount(languageData.Length);

            for(int i = 0; i < languageData.Length; i++)
            {
                switch(languageData[i].Type)
                {
                    case DlDataType.TEXT:
                        
                        // A repeated key overwrites the earlier value, so the last entry with that
                        // key wins.
                        if(d_localizedTexts.ContainsKey(languageData[i].Key)){
                            d_localizedTexts[languageData[i].Key] = languageData[i].Value;
                        }
                        else{
                            d_localizedTexts.Add(languageData[i].Key, languageData[i].Value);
                        }

                        CacheableItem tmpCachTxt = new CacheableItem();

                        tmpCachTxt.SetHandlingType(new LocalizedText());
                        tmpCachTxt.SetActioneer(this);

                        if(fromServer)tmpCachTxt.Save(
                            languageData[i].Key, 
                            languageData[i].Value, 
                            languageData[i].TimeStamp.ToString(),
                            null
                        );
                        
                        // Counted as ready even when nothing is saved, so the loading bar also
                        // advances on cached loads.
                        LoadingHandler.Instance.IncrementReadyElements();
                        break;
                    case DlDataType.IMAGE:

                        // The image map stores the entry's Value string, which the server path
                        // also uses as the download URL.
                        if(d_localizedImages.ContainsKey(languageData[i].Key))
                            d_localizedImages[languageData[i].Key] = languageData[i].Value;
                        else
                            d_localizedImages.Add(languageData[i].Key, languageData[i].Value);

                        CacheableItem tmpCachImg = new CacheableItem();

                        tmpCachImg.SetHandlingType(new LocalizedImage());
                        tmpCachImg.SetActioneer(this);

                        if(fromServer){

                            // Images are downloaded one at a time, each response awaited before
                            // the next entry.
                            UnityWebRequest www = UnityWebRequestTexture.GetTexture(languageData[i].Value);
                            www.timeout = 5;
                            yield return www.SendWebRequest();

                            // A failed image is only logged and left out of the cache, so the
                            // loading goes on without it.
                            if(www.isNetworkError || www.isHttpError)
                                Debug.Log("LocMan_image download had an error, src: " + languageData[i].Value + "\t" + www.error);
                            else{
                                Texture2D tmpTexture = DownloadHandlerTexture.GetContent(www);
                                yield return new WaitUntil(() => www.downloadHandler.isDone);

                                tmpCachImg.Save(
                                    languageData[i].Key, 
                                    tmpTexture, 
                                    languageData[i].TimeStamp.ToString(),
                                    null
                                );
                            }
                            www.Dispose();
                        }

                        // Counted whether or not the image download succeeded.
                        LoadingHandler.Instance.IncrementReadyElements();
                        break;
                }

                // Yields at i = 0, 10, 20 and so on; 25 entries give 3 waits, spreading the work
                // without a frame per entry.
                if(i%10 == 0) yield return new WaitForEndOfFrame();
            }

            AllFinishedLoading();
        }

        /// <summary>
        /// Besides stopping the running coroutine, it clears readiness so LoadingHandler keeps
        /// waiting, and it closes the canLocalize gate.
        /// </summary>
        public void StopLoadingProcess(){
            if(loadProcess!=null)StopCoroutine(loadProcess);
            loadableObject.RevertItemReady();
            canLocalize = false;
        }

        public void Retry(){
            // Stops every coroutine on this component, including image downloads, before starting
            // over from DataInit.
            StopAllCoroutines();            
            DataInit();
        }

        public void SetDefaultedLanguage(){
            // Only the language field is reset before CacheDatabase updates its directory;
            // serverURL keeps the language appended in Awake.
            currentLocalization = "es-mx";
            CacheDatabase.Instance.UpdateCacheDirectory();
        }

        public void RemovePatchCheck(){
            checkForServerPatch = false;
        }

        private void DownloadChanges(){
            // Stops the current process before starting the replacement download with fromRetry
            // true.
            StopLoadingProcess();
            loadProcess = StartCoroutine(GetDataFromURL(serverURL,true));
        }

        /// <summary>
        /// Seeds persistent storage with the es-mx cache found under the temporary cache path. The
        /// copy runs when the folder is missing or when either locCache.json or gamePages.json is
        /// missing; if both exist, nothing is copied.
        /// </summary>
        private void PrepareFirstLanguage(){
            Debug.Log("LocMan_preparing first language...");
            string srcPath = Application.temporaryCachePath + "/assets/Cache_es-mx";

            Debug.Log("LocMan_temp cache folder android on " + Application.temporaryCachePath);
            Debug.Log("LocMan_src path Chosen:" + srcPath);

            if(Directory.Exists(Application.persistentDataPath + "/Cache_es-mx"))
            {
                if(File.Exists(Application.persistentDataPath + "/Cache_es-mx/locCache.json") && File.Exists(Application.persistentDataPath + "/Cache_es-mx/gamePages.json")){
                    Debug.Log("LocMan_cache exists at " + Application.persistentDataPath + "/Cache_es-mx/locCache.json" + " and " + Application.persistentDataPath + "/Cache_en/gamePages.json");
                }
                else
                {
                    Debug.Log("LocMan_directory exists, but file does not. executing dir copy");
                    DirectoryCopy(srcPath, Application.persistentDataPath + "/Cache_es-mx", true);
                }
            }
            else
            {
                Debug.Log("LocMan_directory does not exists. executing dir copy");
                DirectoryCopy(srcPath, Application.persistentDataPath + "/Cache_es-mx", true);
            }
        }

        /// <summary>
        /// Recursive copy: files at this level are copied with overwrite, then, when copySubDirs is
        /// true, each subfolder is copied into a same-named folder under the destination.
        /// </summary>
        private void DirectoryCopy( string sourceDirName, string destDirName, bool copySubDirs )
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                // Nothing on the path from DataInit catches this, so a missing source folder ends
                // initialisation before any load starts.
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: " 
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
                Debug.Log("LocMan_Destination dir not found, creating directory...");
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Overwriting refreshes files left by an earlier partial copy.
                file.CopyTo(temppath, true);
            }

            Debug.Log("LocMan_finished copying files into new location...");

            // If copying subdirectories, copy them and their contents to new location. 
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
            Debug.Log("LocMan_Finished copying subdirectories... done");
        }

        /// <summary>
        /// Shared by the no-internet and request-error cases: halts loading and raises
        /// onInternetFailed.
        /// </summary>
        private void DataConnectionFailed(){
            Debug.LogWarning("Connection to server failed");
            StopLoadingProcess();
            onInternetFailed.Invoke();
        }

        private void DataConnectionSuccess(){
            Debug.Log("LocMan_Connection to server was a success");
            loadProcess = StartCoroutine(LocalizedDataLoading(true));
        }

        private void LocalFilesFail(){
            Debug.Log("LocMan_Failed to get files locally");
            StopLoadingProcess();
            onLocalFailed.Invoke();
        }

        /// <summary>
        /// Stops the local-read coroutine before starting LocalizedDataLoading in its place.
        /// </summary>
        private void LocalFilesSuccess(){
            Debug.Log("LocMan_Files get success, stopping a process");
            StopLoadingProcess();
            loadProcess = StartCoroutine(LocalizedDataLoading(false));
        }

        /// <summary>
        /// The LoadableObject flag lets LoadingHandler finish, and canLocalize releases every
        /// LocalizedObject waiting in Localize.
        /// </summary>
        private void AllFinishedLoading(){
            loadableObject.SetItemReady();
            canLocalize=true;
            onAllFinishedLoading.Invoke();
        }

        /// <summary>
        /// Requires both the cache database folder and the language's JSON file; a missing folder
        /// counts as no cache.
        /// </summary>
        private bool HasLocalizationCache(){
            Debug.Log("LocMan_Cheking if cache is stored in database for " + currentLocalization);
            if(Directory.Exists(CacheDatabase.CacheDirectory)){
                return File.Exists(Application.persistentDataPath +"/Cache_"+currentLocalization + "/" + CacheDatabase.cacheFileName + ".json");
            }else{
                return false;
            }
        }
    }
}
