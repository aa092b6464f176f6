/*
 * Loads images as textures over UnityWebRequest and saves them as PNG files in the per-language
 * Images cache folder. Load reports either a texture or an error value through the result
 * callback. SaveLocally writes the file, stores its path in filePath and then adds an IMAGE cache
 * entry through LocalizedCache under the given key.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Localization.Core;
using UnityEngine.Events;
namespace Localization.Data
{
    /// <summary>
    /// To send to databae, T must be Texture2D type
    /// </summary>
    public class LocalizedImage : DataHandling
    {
        /// <summary>
        /// Path of the last file saved by SaveLocally on this instance.
        /// </summary>
        public string filePath = string.Empty;
        public override IEnumerator Load<T>(string _url, System.Action<T> result, bool fromServer, string[] args = null, ReadyAction onFinished = null)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(_url);
            // Timeout in seconds; a slower request ends as a network error.
            www.timeout = 3;
            yield return www.SendWebRequest();
            if(www.isNetworkError || www.isHttpError)
            {
                Debug.Log("image download had an error, src: " + _url);
                // On error, result gets the error string when T accepts a string, else default(T).
                // onFinished is not invoked in this case.
                T outputError = www.error is T ? (T)(object)www.error : default(T);
                www.Dispose();
                result(outputError);
            }
            else
            {
                Texture2D loadedTexture = DownloadHandlerTexture.GetContent(www);
                yield return new WaitUntil(()=>www.downloadHandler.isDone);
                www.Dispose();
                string msgValue = fromServer ? "server URL" : "Local URL";
                Debug.Log("Image got from " + msgValue + " successfully " + _url);
                // The value stays a Texture2D, so T must be Texture2D or a base type of it, or the
                // cast throws.
                T output = (T)System.Convert.ChangeType(loadedTexture, typeof(Texture2D));
                result(output);
                if(onFinished != null)
                {
                    // args pass through unchanged.
                    onFinished.Invoke(args);
                }
            }
        }

        public override IEnumerator SaveLocally<T>(string _key, T _val, string lastModification, UnityAction onFinished = null)
        {
            Texture2D imgToSave = (Texture2D)System.Convert.ChangeType(_val, typeof(Texture2D));
            if(!Directory.Exists(Application.persistentDataPath + "/Cache_" + LocalizationManager.Instance.currentLocalization + "/Images"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Cache_" + LocalizationManager.Instance.currentLocalization + "/Images");
                Debug.Log("created cache/Images folder");
            }
            // Only the key's file name, without folder or extension, names the file; e.g. key
            // "img/logo.jpg" is written as Images/logo.png.
            string newName = Path.GetFileNameWithoutExtension(_key);
            string tmpPath = Application.persistentDataPath + "/Cache_" + LocalizationManager.Instance.currentLocalization + "/Images/" + newName +".png";
            // WriteAllBytes replaces any file already at that path.
            File.WriteAllBytes(tmpPath,imgToSave.EncodeToPNG());
            yield return new WaitUntil(()=>File.Exists(tmpPath));
            filePath = tmpPath;
            CacheEntry cacheEntry = new CacheEntry();
            cacheEntry.SetEntryType(new LocalizedCache());
            // Order matches LocalizedCache: key, value, type, last-modified. The stored value is
            // the local PNG path, not the source URL.
            string[] argsToSet = new string[4];
            argsToSet[0] = _key;
            argsToSet[1] = filePath;
            argsToSet[2] = "IMAGE";
            argsToSet[3] = lastModification;
            cacheEntry.AddNewCacheEntry(argsToSet);
            if(onFinished != null)
            {
                onFinished();
            }
        }

    }
}
