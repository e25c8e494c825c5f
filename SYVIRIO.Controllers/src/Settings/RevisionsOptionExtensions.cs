using SYVIRIO.Controllers.Properties;
using System;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Extension methods for <see cref="RevisionsOption"/> enumeration.
    /// </summary>
    internal static class RevisionsOptionExtensions
    {
        /// <summary>
        /// Parses a string for RevisionsOption.
        /// </summary>
        /// <param name="option">The string to parse.</param>
        /// <returns>RevisionsOption.</returns>
        internal static RevisionsOption Parse(string option)
        {
            // Null, empty or unknown text gives Prompt, the same as the ApplicationSettings
            // constructor default.
            if (!Enum.TryParse(option, out RevisionsOption parsedOption))
            {
                parsedOption = RevisionsOption.Prompt;
            }

            return parsedOption;
        }

        /// <summary>
        /// Converts a <see cref="RevisionsOption"/> to a unlocalized string.
        /// </summary>
        /// <param name="option">The option to convert.</param>
        /// <returns>Unlocalized string representation of the supplied option.</returns>
        internal static string ToUnlocalizedString(this RevisionsOption option)
        {
            switch (option)
            {
                case RevisionsOption.Ignore:
                    return Resources.RevisionsIgnore;

                case RevisionsOption.Prompt:
                    return Resources.RevisionsPrompt;

                case RevisionsOption.Update:
                    return Resources.RevisionsUpdate;

                // Values outside the named members are stored as empty text, which Parse reads
                // back as Prompt.
                default:
                    return string.Empty;
            }
        }
    }
}
