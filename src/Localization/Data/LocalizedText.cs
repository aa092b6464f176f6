/*
 * Handles text items. Load hands the given string straight back through result without any
 * request, and SaveLocally stores the string in the cache file as a TEXT entry through
 * LocalizedCache. Both wait until the end of the frame before calling onFinished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Localization.Data
{
    public class LocalizedText : DataHandling
    {
        public override IEnumerator Load<T>(string _url, System.Action<T> result, bool fromServer, string[] args, ReadyAction onFinished = null)
        {
            // _url is the text itself; T must be string or object, or the cast throws.
            T output =  (T)System.Convert.ChangeType(_url, typeof(string));
            result(output);
            yield return new WaitForEndOfFrame();
            if(onFinished != null)
            {
                onFinished.Invoke(args);
            }
        }

        public override IEnumerator SaveLocally<T>(string _key, T _val, string lastModification, UnityAction onFinished = null)
        {
            
            // Convert.ChangeType needs the value to be a string or IConvertible, and throws
            // otherwise.
            string processedVal =  (string)System.Convert.ChangeType(_val, typeof(string));
            CacheEntry cacheEntry = new CacheEntry();
            cacheEntry.SetEntryType(new LocalizedCache());
            string[] argsToSet = new string[4];
            argsToSet[0] = _key;
            argsToSet[1] = processedVal;
            argsToSet[2] = "TEXT";
            argsToSet[3] = lastModification;
            cacheEntry.AddNewCacheEntry(argsToSet);
            yield return new WaitForEndOfFrame();
            if(onFinished != null)
            {
                onFinished();
            }
        }
    }
}
