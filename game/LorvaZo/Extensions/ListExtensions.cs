using System.Collections;
using System.Collections.Generic;

namespace LorvaZo.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Swap items at two specified indexes of a list
        /// </summary>
        public static void Swap<T>(this IList<T> list, int i, int j)
        {
            // Indexes must be valid for the list; if either is out of range the indexer throws.
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }

        /// <summary>
        /// Shuffle an IList
        /// </summary>
        public static void Shuffle<T>(this IList<T> list, System.Random rnd)
        {
            // Each slot swaps with a random index from i up to the end, inclusive of i, so every
            // ordering is equally likely. Using rnd.Next(0, Count) instead would skew the result.
            for (var i = 0; i < list.Count; i++)
                list.Swap(i, rnd.Next(i, list.Count));
        }
    }
}
