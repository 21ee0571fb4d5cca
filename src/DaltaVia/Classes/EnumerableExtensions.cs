/*
 * Returns a sequence in random order by sorting it on keys drawn from one shared Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DaltaVia.Classes
{
    public static class EnumerableExtensions
    {
        private static readonly Random Random = new Random();

        /// <summary>Returns the items in a random order.</summary>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
        {
            lock (Random)
            {
                // ToList forces the deferred sort to run inside the lock, because Random is not
                // thread-safe.
                return source.OrderBy(item => Random.Next()).ToList();
            }
        }
    }
}
