/*
 * Guard helpers that throw MissingFieldException with the caller's message when given a null
 * object, or a null or empty string.
 */
using System;

namespace MILATEC.Server.Api
{
    public static class LEAServerUtility
    {
        public static void CheckForNull(object objectToCheck, string message)
        {
            if (objectToCheck == null)
                throw new MissingFieldException(message);
        }

        public static void CheckForNullOrEmpty(string stringToCheck, string message)
        {
            // Whitespace-only strings pass; only null or zero-length strings throw.
            if (String.IsNullOrEmpty(stringToCheck))
                throw new MissingFieldException(message);
        }
    }
}
