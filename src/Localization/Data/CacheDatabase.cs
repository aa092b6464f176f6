/*
 * Keeps a per-language cache folder under the persistent data path and loads the cached JSON
 * entries into LocalizationManager's text store. Start sets the folder from the current
 * localization, creates it if absent, then calls AndroidStreamingAssets.Extract. LoadCache and the
 * static CacheExists both rely on CacheDirectory having been set first, since it starts empty.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Localization.Core;
using System.Collections.Generic;


namespace Localization.Data
{
    public class CacheDatabase : ExpiringSingleton<CacheDatabase>
    {
        public static string CacheDirectory {
            get{return cacheDirectory;}
            private set{ cacheDirectory = value;}
        }
        static string cacheDirectory = string.Empty;
        public static readonly string cacheFileName = "locCache";
        public override void Awake()
        {
            base.Awake();
        }

        void Start()
        {
            UpdateCacheDirectory();
            if(!Directory.Exists(CacheDirectory))
            {
                Directory.CreateDirectory(CacheDirectory);
                Debug.Log("Cache folder does not exists, created /Cache folder");
            }
            AndroidStreamingAssets.Extract();
        }
        public void UpdateCacheDirectory()
        {
            // Must be called again after currentLocalization changes; otherwise the stored path
            // keeps pointing at the old language's folder.
            CacheDirectory = Application.persistentDataPath + "/Cache_" + LocalizationManager.Instance.currentLocalization;
        }
        public IEnumerator LoadCache(System.Action onFinished)
        {
            // With no cache file, the coroutine ends without calling onFinished.
            if(!CacheExists(cacheFileName))
            {
                yield break;
            }
            DataEntry[] newData = JsonHelper.FromJson<DataEntry>(File.ReadAllText(CacheDirectory + "/" + cacheFileName + ".json"));
                for(int i = 0; i < newData.Length; i++)
                {
                    // Only each entry's Key and Value are used; Type and TimeStamp are not read
                    // here.
                    LocalizationManager.d_localizedTexts.Add(newData[i].Key,newData[i].Value);
                }
            onFinished();
        }
        public static bool CacheExists(string fileName)
        {
            if(!Directory.Exists(CacheDirectory))
            {
                return false;
            }
            // A missing folder returns false before any file check.
            return File.Exists(CacheDirectory + "/" + fileName + ".json");
        }
    }
}
