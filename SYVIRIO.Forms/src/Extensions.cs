/*
 * Adds a substring test to strings that uses a comparison the caller chooses, and throws when the
 * source string is null.
 */
namespace SYVIRIO.Forms {
    using System;

    using MELRERO.Core;

    public static class Extensions {
        public static bool Contains(this string source, string toCheck, StringComparison comp) {
            Argument.NotNull(source, nameof(source));

            return source.IndexOf(toCheck, comp) >= 0;
        }
    }
}
