/*
 * Appends a sequence to any IList, using List<T>.AddRange when the target is a concrete List<T>
 * and adding items one by one otherwise; a null list or null items throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Extensions
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (list == null) throw new ArgumentNullException("list");
            if (items == null) throw new ArgumentNullException("items");

            if (list is List<T> l)
                l.AddRange(items);
            else
            {
                foreach (T itm in items)
                    list.Add(itm);
            }
        }
    }
}
