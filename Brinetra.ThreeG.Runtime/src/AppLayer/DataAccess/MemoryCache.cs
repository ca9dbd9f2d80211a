/*
 * Keeps a process-wide cache with one string-keyed dictionary per CacheType, each entry holding a
 * value and a timestamp. Everything depends on DBAccess.Caching: with it off, Set does nothing and
 * Get reports a miss. Cloneable values are copied going in and again coming out, so the cache and
 * its callers do not share those objects.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    internal class MemoryCache
    {
        static Dictionary<CacheType, Dictionary<string, CacheEntry>> _cacheBlock;
        static MemoryCache()
        {
            _cacheBlock = new Dictionary<CacheType, Dictionary<string, CacheEntry>>();
            MemoryCache.New();
        }

        internal static void New()
        {
            // Clears every entry, then adds an empty dictionary for each CacheType below MaxValue,
            // indexes 0 to 6; with caching off the existing contents stay as they are.
            if (DBAccess.Caching)
            {
                _cacheBlock.Clear();
                for (int i = 0; i < (int)CacheType.MaxValue; i++)
                {
                    _cacheBlock.Add((CacheType)i, new Dictionary<string, CacheEntry>());
                }
            }
        }

        internal struct CacheEntry
        {
            internal DateTime Accessed;
            internal object Val;

            internal CacheEntry(DateTime accessed, object val)
            {
                Accessed = accessed;
                Val = val;
            }
        }

        internal static void Set(CacheType cacheType, string key, object val)
        {
            if (DBAccess.Caching)
            {
                // Indexing throws if New has not yet run with caching on, because the per-type
                // dictionary is then absent.
                Dictionary<string, CacheEntry> cacheBox = _cacheBlock[cacheType];
                if (val is ICloneable)
                {
                    val = ((ICloneable)val).Clone();
                }
                CacheEntry cache = new CacheEntry(DateTime.Now, val);

                cacheBox[key] = cache;
            }
        }

        internal static bool Get<T>(CacheType cacheType, string key, ref T val) where T: class
        {
            if (DBAccess.Caching)
            {
                Dictionary<string, CacheEntry> cacheBox = _cacheBlock[cacheType];
                bool cached = cacheBox.ContainsKey(key);
                if (cached)
                {
                    CacheEntry cacheEntry = cacheBox[key];
                    cacheEntry.Accessed = DateTime.Now;
                    if (cacheEntry.Val is ICloneable)
                    {
                        cacheEntry.Val = ((ICloneable)cacheEntry.Val).Clone();
                    }
                    // A hit whose stored value is of another type sets val to null yet still
                    // returns true; on a miss val is left untouched.
                    val = cacheEntry.Val as T;
                }
                return cached;
            }
            return false;
        }

        public enum CacheType
        {
            Ecu,
            EcuConfig,
            EcuLiveItems,
            Ecus,
            EcusForManufacturer,
            EcuServices,
            ScalingParams,
            /// <summary>
            /// Counts the real types for the loop in New and is not itself a cache slot.
            /// </summary>
            MaxValue
        }
       
    }
}
