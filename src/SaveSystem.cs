/*
 * Keeps per-fact found flags for one season and language, stored as JSON under
 * Application.persistentDataPath. JsonUtility writes the serialized private fields: facts,
 * seasonID and language. The constructor loads an existing file or builds a fresh list from the
 * season's entries. Changes made with SetFound or Reset stay in memory until Save is called.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FactSaveInfo
{

    [SerializeField]
    private int factID;
    [SerializeField]
    private bool isFound;

    public FactSaveInfo(int id)
    {
        factID = id;
    }

    public int FactID
    {
        get
        {
            return factID;
        }
    }

    public bool IsFound
    {
        get
        {
            return isFound;
        }
    }

    public void SetFound(bool found)
    {
        isFound = found;
    }

}

[System.Serializable]
public class SeasonSaveInfo
{
    [SerializeField]
    private List<FactSaveInfo> facts;
    [SerializeField]
    private int seasonID;
    [SerializeField]
    private string language;

    public SeasonSaveInfo(KZSeasonData kZSeasonData, string language)
    {
        facts = new List<FactSaveInfo>();
        seasonID = kZSeasonData.Season_ID;
        this.language = language;

        // Example: season 3 with language "en" gives "SeasonSave3_en.json", so each language keeps
        // a separate save.
        string fileName = GetSaveFileName();
        if (ContentIO.ContentExists(Application.persistentDataPath, fileName))
        {
            Debug.Log("Save does exist, load it");
            string loaded = ContentIO.LoadContent(Application.persistentDataPath, fileName);
            SeasonSaveInfo loadedSave = JsonUtility.FromJson<SeasonSaveInfo>(loaded);
            // Only the facts list is taken from the file; seasonID and language keep the
            // constructor's values.
            ReplaceData(loadedSave);
        }
        else
        {
            Debug.Log("Creating new save");
            // Every fact starts unfound. With no entries the loop never runs and no file is
            // written.
            for (int i = 0; i < kZSeasonData.Entries.Length; i++)
            {
                facts.Add(new FactSaveInfo(kZSeasonData.Entries[i].ID));
                Save();
            }
        }

    }

    public List<FactSaveInfo> Facts
    {
        get
        {
            return facts;
        }
    }

    private void ReplaceData(SeasonSaveInfo newData)
    {
        facts = newData.Facts;
    }

    public void Save()
    {
        string jsonData = JsonUtility.ToJson(this);
        ContentIO.SaveContentFile(Application.persistentDataPath, GetSaveFileName(), jsonData);
    }

    public string GetSaveFileName()
    {
        return "SeasonSave" + seasonID.ToString("0") + "_" + language + ".json";
    }

    public bool WasFound(int id)
    {
        for (int i = 0; i < facts.Count; i++)
        {
            if (facts[i].FactID == id)
            {
                // The first entry with a matching ID decides; an unknown ID counts as not found.
                return facts[i].IsFound;
            }
        }
        return false;
    }

    public bool Exists(int id)
    {
        for (int i = 0; i < facts.Count; i++)
        {
            if (facts[i].FactID == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An unknown ID changes nothing.
    /// </summary>
    public void SetFound(int id)
    {
        for (int i = 0; i < facts.Count; i++)
        {
            if (facts[i].FactID == id)
            {
                facts[i].SetFound(true);
                return;
            }
        }
    }

    public int GetFoundCount()
    {
        int found = 0;
        for (int i = 0; i < facts.Count; i++)
        {
            if (facts[i].IsFound)
                found++;
        }
        return found;
    }

    /// <summary>
    /// An empty list also returns true, since 0 equals 0.
    /// </summary>
    public bool HasFoundAllFacts()
    {
        return GetFoundCount() == facts.Count;
    }

    public float GetFoundPercentage()
    {
        int found = GetFoundCount();
        // Example: 3 found out of 12 gives 0.25; an empty list gives 0/0, which is NaN.
        return (float)found / facts.Count;
    }

    public void Reset()
    {
        for (int i = 0; i < facts.Count; i++)
        {
            facts[i].SetFound(false);
        }
    }

}
