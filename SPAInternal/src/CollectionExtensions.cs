/*
 * Extension helpers that convert between the collection types used by the view models and the
 * settings code. They cover null-or-empty checks, copying into observable and serializable
 * collections, casting a non-generic list, appending items, and insert-or-replace on dictionaries.
 * Each helper builds or changes only the collection it is given and keeps no state of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SPACommon;

namespace SPAInternal
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// This can be called on a null reference, because an extension method receives its
        /// receiver as an ordinary argument; a null collection and one with zero items both count
        /// as empty.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this ICollection<T> item)
        {
            if (item == null || item.Count == 0)
                return true;
            return false;
        }

        public static SerializableDictionary<TKey, TValue> ToSerializableDictionary<TKey, TValue>(this Dictionary<TKey, TValue> source)
        {
            var dictionary = new SerializableDictionary<TKey, TValue>();
            // Entries are copied one by one through the key lookup; a null source throws here
            // before anything is added.
            foreach (var key in source.Keys)
            {
                dictionary.Add(key, source[key]);
            }
            return dictionary;
        }

        public static List<T> ToList<T>(this IList listObjects)
        {
            var objList = new List<T>(listObjects.Count);
            // Each element gets a plain cast to T, so the first element that is not a T throws
            // InvalidCastException partway through the copy.
            foreach (var obj in listObjects)
                objList.Add((T)obj);
            return objList;
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> collection)
        {
            // Count() sizes the list up front. For a sequence that is not a collection, it walks
            // the source once here and again in the loop below, so the source must yield the same
            // items twice.
            var list = new List<T>(collection.Count());
            using (var enumerator = collection.GetEnumerator())
                while (enumerator.MoveNext())
                    list.Add(enumerator.Current);
            return new ObservableCollection<T>(list);
        }

        /// <summary>
        /// Overload resolution picks this overload for List&lt;T&gt; arguments, which hands the
        /// list straight to the ObservableCollection constructor.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this List<T> collection)
        {
            return new ObservableCollection<T>(collection);
        }

        public static void AddRange<T>(this ObservableCollection<T> o, IList<T> items)
        {
            // Items are added one at a time, so each item raises its own CollectionChanged
            // notification.
            foreach (var item in items)
                o.Add(item);
        }

        public static void Upsert<TKey, TValue>(this Dictionary<TKey, TValue> item, TKey key, TValue val)
        {
            // An existing key has its value replaced and a new key is added, so a repeated key
            // never makes the Dictionary throw.
            if (item.ContainsKey(key))
                item[key] = val;
            else
                item.Add(key, val);
        }
    }
}
