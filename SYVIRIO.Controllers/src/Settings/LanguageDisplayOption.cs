/*
 * Declares two enums whose alias members share values with earlier ones, so an alias and its
 * target compare equal and parse to one value.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace SYVIRIO.Controllers.Settings
{
    public enum RevisionsOption
    {
        Update,
        UpdateAlways = Update,
        /// <summary>
        /// Prompt follows the alias, so it takes 1 and Ignore takes 2.
        /// </summary>
        Prompt,
        Ignore
    }
    public enum LanguageDisplayOption
    {
        Unspecified = 0,
        All = 1,
        BasedOnSup = 2,
        UserSpecified = 3,

        // The names that 043's languages page uses.
        Unknown = Unspecified,
        BasedOnWsus = BasedOnSup,
        UserSelect = UserSpecified
    }
}
