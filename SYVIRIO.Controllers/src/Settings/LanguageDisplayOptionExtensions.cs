using SYVIRIO.Controllers.Properties;
using System;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Extension methods for <see cref="LanguageDisplayOption"/> enumeration.
    /// </summary>
    internal static class LanguageDisplayOptionExtensions
    {
        /// <summary>
        /// Parses a string for LanguageDisplayOption.
        /// </summary>
        /// <param name="option">The string to parse.</param>
        /// <returns>LanguageDisplayOption.</returns>
        internal static LanguageDisplayOption Parse(string option)
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric strings. Null, empty
            // or unknown text gives Unspecified.
            if (!Enum.TryParse(option, out LanguageDisplayOption parsedOption))
            {
                parsedOption = LanguageDisplayOption.Unspecified;
            }

            return parsedOption;
        }

        /// <summary>
        /// Converts a <see cref="LanguageDisplayOption"/> to a unlocalized string.
        /// </summary>
        /// <param name="option">The option to convert.</param>
        /// <returns>Unlocalized string representation of the supplied option.</returns>
        internal static string ToUnlocalizedString(this LanguageDisplayOption option)
        {
            // The saved text comes from resources, and Parse reads it back with Enum.TryParse.
            switch (option)
            {
                case LanguageDisplayOption.All:
                    return Resources.LanguageDisplayOptionAll;

                case LanguageDisplayOption.BasedOnSup:
                    return Resources.LanguageDisplayOptionBasedOnSup;

                case LanguageDisplayOption.Unspecified:
                    return Resources.LanguageDisplayOptionUnspecified;

                case LanguageDisplayOption.UserSpecified:
                    return Resources.LanguageDisplayOptionUserSpecified;

                // Values outside the four named members are stored as an empty string, which Parse
                // reads back as Unspecified.
                default:
                    return string.Empty;
            }
        }
    }
}
