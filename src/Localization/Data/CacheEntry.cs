/*
 * Lets a caller pick at run time which CacheEntryAbstractClass writes an entry. CacheEntry
 * forwards AddNewCacheEntry to it, so SetEntryType must be called first.
 */
using UnityEngine;
using Localization.Core;
namespace Localization.Data
{
    public abstract class CacheEntryAbstractClass
    {
        public abstract void AddNewCacheEntry(string[] args);
    }
    public class CacheEntry
    {
        CacheEntryAbstractClass cacheEntry;
        public void SetEntryType(CacheEntryAbstractClass typeToSet)
        {
            cacheEntry = typeToSet;
        }
        public void AddNewCacheEntry(string[] args)
        {
            cacheEntry.AddNewCacheEntry(args);
        }
    }
}
