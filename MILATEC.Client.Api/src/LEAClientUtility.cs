namespace MILATEC.Client.Api
{
    using System;

    /// <summary>
    /// Defines the <see cref="LEAClientUtility" />.
    /// </summary>
    public static class LEAClientUtility
    {
        /// <summary>
        /// Checks the specified <see cref="string"/> for null.
        /// </summary>
        /// <param name="objectToCheck">The <see cref="object"/>.</param>
        /// <param name="message">The message.</param>
        public static void CheckForNull(object objectToCheck, string message)
        {
            // Both checks throw MissingFieldException rather than an argument exception, so
            // callers must catch that type.
            if (objectToCheck == null)
                throw new MissingFieldException(message);
        }

        /// <summary>
        /// Checks the specified <see cref="string"/> for null or empty.
        /// </summary>
        /// <param name="stringToCheck">The <see cref="string"/>.</param>
        /// <param name="message">The message.</param>
        public static void CheckForNullOrEmpty(string stringToCheck, string message)
        {
            // An empty string fails the same way as null. A whitespace-only string passes.
            if (string.IsNullOrEmpty(stringToCheck))
                throw new MissingFieldException(message);
        }
    }
}
