/*
 * Extension helpers that edit, search, copy, compare and format dictionaries, lists and plain
 * sequences, each working by one pass over its input. Null-argument checks go through Claim, while
 * several helpers instead return early, return null or return default when handed null. RemoveAll
 * builds on RemoveRange, and the AddRange overloads and Join append through the target's own Add.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Utilities.DorveTo
{
    /// <summary>
    ///  Contains extension methods for Collections.
    /// </summary>
    public static class CollectionUtilities
    {
        /// <summary>
        ///     Removes a range of key=>value pairs from a dictionary
        /// </summary>
        public static void RemoveRange<K, T>(this IDictionary<K, T> dictionary, IEnumerable<K> keysToRemove)
        {
            Claim.IsNotNull(dictionary);
            Claim.IsNotNull(keysToRemove);

            foreach (var removeKey in keysToRemove)
            {
                // Keys absent from the dictionary are ignored, so duplicate or unknown keys in
                // keysToRemove are harmless.
                dictionary.Remove(removeKey);
            }
        }

        /// <summary>
        ///     Removes a range of items from a collection
        /// </summary>
        public static void RemoveRange<T>(this IList<T> list, IEnumerable<T> itemsToRemove)
        {
            Claim.IsNotNull(itemsToRemove);

            foreach (var itemToRemove in itemsToRemove)
            {
                // IList.Remove drops only the first equal element, so an item listed twice removes
                // two equal occurrences.
                list.Remove(itemToRemove);
            }
        }

        public static int RemoveAll<T>(this IList<T> list, System.Func<T, bool> predicate)
        {
            Claim.IsNotNull(predicate);

            // Matches are copied into an array before removal, so the list is not changed while
            // Where is still enumerating it.
            var itemsToRemove = list.Where(predicate).ToArray();
            RemoveRange(list, itemsToRemove);
            // The count is the number of matches found, e.g. list {1,2,3,4} with predicate even
            // returns 2.
            return itemsToRemove.Length;
        }

        /// <summary>
        /// 	Enumerator to retrieve first item of IEnumerable<T>
        /// 	If the IEnumerable<T> is empty, it will return default(T)
        /// </summary>
        public static T GetFirst<T>(IEnumerable<T> enumerable)
        {
            Claim.IsNotNull(enumerable);

            var enumerator = enumerable.GetEnumerator();
            // An empty sequence yields default(T) instead of reading Current.
            if (!enumerator.MoveNext())
            {
                return default(T);
            }
            return enumerator.Current;
        }

        public static T GetFirstNotNull<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null) return default(T);
            foreach (T rtn in enumerable)
            {
                // For non-nullable value types this comparison is always true, so the first
                // element is returned.
                if (rtn != null)
                {
                    return rtn;
                }
            }
            return default(T);
        }

        public static object GetFirstNotNull(this IEnumerable enumerable)
        {
            if (enumerable == null) return null;
            foreach (object rtn in enumerable)
            {
                if (rtn != null)
                {
                    return rtn;
                }
            }
            return null;
        }

        /// <summary>
        /// 	Returns the item at a given index.
        /// 	NOTE: This extension does not take an IList<T> or ICollection<T>, but rather accepts an IEnumerable<T>.
        /// 	 Because it uses an IEnumerable<T>, this extension has O(n) performance.
        /// </summary>
        public static T ItemAt<T>(this IEnumerable<T> enumerable, int index)
        {
            Claim.IsNotNull(enumerable);

            // The whole sequence is copied to reach one index, and an index outside 0..Count-1
            // throws from the List indexer.
            var list = new List<T>(enumerable);
            return list[index];
        }

        public static List<object> ToGenericList(this IEnumerable collection)
        {
            // Null input gives a null list, not an empty one.
            List<object> list = null;
            if (collection != null)
            {
                list = new List<object>();
                foreach (object item in collection)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// if given key doesn't exist returns default and adds the item to the dictionary
        /// </summary>
        public static T GetOrAdd<K, T>(this IDictionary<K, T> dictionary, K key, T defaultValue)
        {
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }
            // The default is both stored under the key and returned, so later calls return the
            // stored value.
            dictionary[key] = defaultValue;
            return defaultValue;
        }

        public static void AddRange<K, T>(this IDictionary<K, T> thisDictionary, IDictionary<K, T> dictionary)
        {
            if (dictionary == null)
            {
                return;
            }
            foreach (var item in dictionary)
            {
                // The indexer overwrites existing keys, so values from the argument win on
                // conflict.
                thisDictionary[item.Key] = item.Value;
            }
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                list.Add(item);
            }
        }

        public static T[] Clone<T>(this T[] source)
        {
            if (source == null) return null;
            var result = new T[source.Length];
            // Array.Copy copies element values, so reference-type elements are shared with the
            // source.
            System.Array.Copy(source, result, source.Length);
            return result;
        }

        public static string ToCsvString(this IEnumerable collection)
        {
            var sb = new StringBuilder();
            foreach (var i in collection)
                sb.Append(string.Format("{0}, ", i));
            if (sb.Length > 0)
                sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

        public static IEnumerable<T> Join<T>(this IEnumerable<T> collection, IEnumerable<T> items)
        {
            // A new list is returned, leaving both inputs unchanged.
            var rslt = new List<T>(collection);
            rslt.AddRange(items);
            return rslt;
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        public static List<B> ConvertToBaseList<D, B>(IList<D> list) where D : B
        {
            if (list == null)
            {
                return null;
            }
            var newList = new List<B>();
            foreach (var item in list)
            {
                // Each element converts implicitly because the constraint D : B guarantees
                // assignability.
                newList.Add(item);
            }
            return newList;
        }

        public static bool DictionaryEquals<K, T>(this IDictionary<K, T> d1, IDictionary<K, T> d2)
        {
            Claim.IsNotNull(d1);
            Claim.IsNotNull(d2);

            // Equal counts plus every d1 key found in d2 with an equal value means the key sets
            // are identical.
            if (d1.Count != d2.Count)
            {
                return false;
            }

            foreach (var item in d1)
            {
                if (!d2.ContainsKey(item.Key))
                {
                    return false;
                }
                // The static object.Equals treats two null values as equal and calls the value's
                // Equals otherwise.
                if (!Equals(d2[item.Key], item.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
