/*
 * Returns one cached zero-length array per element type, shared by every Empty<T>() call for that
 * type.
 */
using System.Collections.Generic;



namespace MELRERO.Core.Collections.Generic
{
    public static class List
    {
        public static IReadOnlyList<T> Empty<T>()
        {
            return EmptyArray<T>._instance;
        }


        private static class EmptyArray<T>
        {
            internal static readonly T[] _instance = new T[0];
        }
    }
}
