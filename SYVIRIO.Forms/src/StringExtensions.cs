/*
 * Adds a substring test that uses a given StringComparison, true when IndexOf finds toCheck in a
 * non-null source.
 */
using System;
using MELRERO.Core;

namespace SYVIRIO.Forms
{
    internal static class StringExtensions
    {
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            Argument.NotNull(source, nameof(source));
            return source.IndexOf(toCheck, comp) >= 0;
        }
    }
}
