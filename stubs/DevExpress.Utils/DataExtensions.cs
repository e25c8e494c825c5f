// Stand-in for DevExpress.Data.Extensions (DevExpress.Data): the sequence helper that this project's lines use.
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>The index of the first item that matches, or -1 when none does.</summary>
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
