/*
 * Keeps values by key and timestamps each entry when it is added or read through the indexer.
 * Adding through the indexer setter evicts the least recently read entries while the count exceeds
 * capacity. A missing key reads as default(TValue), so callers use ContainsKey to tell a stored
 * default apart from absence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVOTRO.Util
{
    public class Cache<TKey, TValue>
    {
        private readonly int _capacity;

        private class DatedValue<UValue>
        {
            private DateTime _lastAccessed;
            private readonly TValue _value;

            public DatedValue(TValue value)
            {
                _value = value;
                _lastAccessed = DateTime.Now;
            }

            public DateTime LastAccessed { get { return _lastAccessed; } }

            public TValue Value
            {
                get
                {
                    _lastAccessed = DateTime.Now;
                    return _value;
                }
            }
        }
        
        private readonly Dictionary<TKey, DatedValue<TValue>> _cache = new Dictionary<TKey, DatedValue<TValue>>();

        public Cache(int capacity)
        {
            _capacity = capacity;
        }

        private void Add(TKey keyToAdd, TValue valueToAdd)
        {
            // Replacing a key drops the old entry first, so the new value starts with a fresh
            // timestamp and the later Add does not throw on a duplicate key.
            if (_cache.Keys.Contains(keyToAdd)) _cache.Remove(keyToAdd);

            // A capacity of zero or less turns eviction off, and the cache grows without bound.
            if (_capacity > 0)
            {
                while (_cache.Count > _capacity)
                {
                    DateTime earliestDate = DateTime.MaxValue;
                    TKey earliestKey = _cache.Keys.First();

                    foreach (TKey key in _cache.Keys)
                    {
                        DatedValue<TValue> dv = _cache[key];

                        // Strict less-than keeps the first entry met among equal timestamps.
                        if (_cache[key].LastAccessed < earliestDate)
                        {
                            earliestDate = dv.LastAccessed;
                            earliestKey = key;
                        }
                    }

                    _cache.Remove(earliestKey);
                }
            }

            var vdv = new DatedValue<TValue>(valueToAdd);
            _cache.Add(keyToAdd, vdv);
        }

        public bool ContainsKey(TKey key)
        {
            return _cache.ContainsKey(key);
        }

        public TValue this[TKey key]
        {
            get
            {
                return _cache.ContainsKey(key) ? _cache[key].Value : default(TValue);
            }
            set
            {
                Add(key, value);
            }
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
