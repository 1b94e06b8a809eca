// Stand-in for UniLinq (LINQ for Unity's runtimes): the extensions the scripts call, handing on to System.Linq.
using System;
using System.Collections.Generic;

namespace UniLinq
{
    public static class Enumerable
    {
        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.All(source, predicate);
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.Where(source, predicate);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source)
        {
            return System.Linq.Enumerable.FirstOrDefault(source);
        }
    }
}
