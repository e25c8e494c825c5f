/*
 * Hands out one shared empty array per element type as an IReadOnlyList, so repeated Empty<T>()
 * calls for the same T return the same instance without allocating.
 */
using System.Collections.Generic;

namespace SYVIRIO.Forms {
    public static class List {
        // ReSharper disable once MemberHidesStaticFromOuterClass
        public static IReadOnlyList<T> Empty<T>() {
            return EmptyArray<T>.Instance;
        }

        private static class EmptyArray<T> {
            static readonly T[] _instance = new T[0];

            internal static T[] Instance {
                get { return _instance; }
            }
        }
    }
}
