/*
 * Extension helpers for sequences, lists and counts: they run an action on each item, test whether
 * an item equals a list's last element, and pick singular or plural text.
 */
using System;
using System.Collections.Generic;

namespace Pririrex.MobileArchitecture.Common
{
    public static class CommonExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static bool IsLast<T>(this IList<T> list, T item)
        {
            // An empty list gives false. Only value equality with the final element matters, so in
            // [a, b, a] item a counts as last.
            return list.Count > 0 && EqualityComparer<T>.Default.Equals(list[list.Count - 1], item);
        }

        /// <summary>
        /// The singular text for a count of exactly 1, the plural text otherwise (0 included).
        /// </summary>
        public static string Pluralize(this int count, string singular, string plural)
        {
            return count == 1 ? singular : plural;
        }
    }
}
