/*
 * Adds null-tolerant collection helpers, where ForEach relies on IsNullOrEmpty so a null or empty
 * sequence simply does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class Extension
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            // Count() walks the whole sequence when it is not a collection, so a lazy sequence is
            // enumerated once here.
            return (collection == null || collection.Count() == 0);
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> toInvoke)
        {
            if (!collection.IsNullOrEmpty())
            {
                foreach (var item in collection)
                {
                    toInvoke(item);
                }
            }
        }
    }
}
