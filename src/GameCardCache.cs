/*
 * Writes one card into the gamePages.json cache. AddNewCacheEntry takes id, words and last_mod,
 * removes the first cached entry with that id, appends the new one and writes the whole list back,
 * or creates the file holding only this entry when no cache exists. GamePageData is the
 * serializable record shared with CardManager and with the JSON the server returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Localization.Data;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameCardCache : CacheEntryAbstractClass
{
    public override void AddNewCacheEntry(string[] args)
    {
        // Any other argument count is logged and ignored, so nothing is written.
        if (args.Length != 3)
        {
            Debug.LogError("Passed arguments must be exactly 3");
            return;
        }

        GamePageData newGamePageData = new GamePageData(args[0], args[1], args[2]);

        if (CacheDatabase.CacheExists("gamePages"))
        {
            //retrieve file
            var cachedFile = File.ReadAllText(CacheDatabase.CacheDirectory + "/gamePages.json"); //<- Read all the text from the cacheFile directory + filename
            var gamePageFullData = JsonHelper.FromJson<GamePageData>(cachedFile);
            var tmpListData = gamePageFullData.OfType<GamePageData>().ToList();
            
            // Only the first match is removed, and the replaced card moves to the end of the list.
            for (int i = 0; i < tmpListData.Count; i++)
                if (tmpListData[i].id.Equals(args[0]))
                {
                    tmpListData.Remove(tmpListData[i]);
                    tmpListData.TrimExcess();
                    break;
                }

            tmpListData.Add(newGamePageData);

            cachedFile = JsonHelper.ToJson(tmpListData.ToArray(), false);

            File.WriteAllText(CacheDatabase.CacheDirectory + "/gamePages.json", cachedFile);
            
            

        }
            else
            {
                var tmpList = new List<GamePageData>();

                tmpList.Add(newGamePageData);

                var jsonFile = JsonHelper.ToJson(tmpList.ToArray(), false);
            
                File.WriteAllText(CacheDatabase.CacheDirectory + "/gamePages.json", jsonFile);
            }
        
    }
}

[System.Serializable]
public class GamePageData
{
    public string id;
    public string words;
    public string last_mod;

    public GamePageData()
    {

    }
    public GamePageData(string _id, string _words, string _last_Modification)
    {
        id = _id;
        words = _words;
        last_mod = _last_Modification;
    }
}
