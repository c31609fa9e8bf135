/*
 * Dictionary helpers: GetOrCreateValue returns the value stored under a key, first storing a new
 * TValueImpl there when the key is missing.
 */
using System.Collections.Generic;

namespace Zalvetor.Exodus.Utilities
{
    public static class DictionaryTools
    {
        public static TValue GetOrCreateValue<TKey, TValue, TValueImpl>(this IDictionary<TKey, TValue> dictionary, TKey key)
            where TValueImpl : TValue, new()
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = new TValueImpl();
                dictionary.Add(key, value);
            }
            return value;
        }
    }

    /// <summary>
    /// A dictionary whose values are created on first use of their key.
    /// </summary>
    public class AutoCreateDictionary<TKey, TValue, TValueImpl> : Dictionary<TKey, TValue>
        where TValueImpl : TValue, new()
    {
        public TValue GetOrCreateValue(TKey key)
        {
            return this.GetOrCreateValue<TKey, TValue, TValueImpl>(key);
        }
    }
}
