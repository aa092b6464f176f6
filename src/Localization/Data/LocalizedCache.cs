/*
 * Upserts one entry into the cache JSON file. The args become a DataEntry, any existing entry with
 * the same key is dropped, and the whole file is rewritten with the new entry at the end.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Localization.Core;
namespace Localization.Data
{
      
    public class LocalizedCache : CacheEntryAbstractClass
    {
        public override void AddNewCacheEntry(string[] args)
        {
            if(args.Length != 4)
            {
                Debug.LogError("Passed arguments must be exactly 4 (key, value, type, lastmodified)");
                return;
            }
            // The id is always 0. args[2] must name a DlDataType and args[3] must be numeric for
            // DataEntry's getters to read them back.
            DataEntry newEntry = new DataEntry(0,args[0],args[1],args[2],args[3]);
            if(CacheDatabase.CacheExists(CacheDatabase.cacheFileName))
            {
                string targetJson = File.ReadAllText(CacheDatabase.CacheDirectory + "/" + CacheDatabase.cacheFileName + ".json");
                DataEntry[] existingEntries = JsonHelper.FromJson<DataEntry>(targetJson);
                List<DataEntry> processList = existingEntries.OfType<DataEntry>().ToList();
                for(int i = 0; i < processList.Count; i++)
                {
                    
                    // Only the first match is removed before the loop stops; e.g. entries [a, b,
                    // c] updated with key b become [a, c, b].
                    if(processList[i].Key.Equals(args[0]))
                    {
                        processList.Remove(processList[i]);
                        processList.TrimExcess();
                        break;
                    }
                    
                }
                processList.Add(newEntry);
                targetJson = JsonHelper.ToJson(processList.ToArray(), false);
                // Every update rewrites the whole file, so the cost grows with the number of
                // cached entries.
                File.WriteAllText(CacheDatabase.CacheDirectory + "/" + CacheDatabase.cacheFileName + ".json",targetJson);
            }
            else
            {
                // With no cache file yet, the file holds just this entry; the folder must already
                // exist, because File.WriteAllText does not create directories.
                List<DataEntry> processList = new List<DataEntry>();
                processList.Add(newEntry);
                string targetJson = JsonHelper.ToJson(processList.ToArray(), false);
                File.WriteAllText(CacheDatabase.CacheDirectory + "/" + CacheDatabase.cacheFileName + ".json",targetJson);
            }
        }
    }
}
