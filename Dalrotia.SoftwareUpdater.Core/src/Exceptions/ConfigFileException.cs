/*
 * Exception type that adds nothing to Exception: its three constructors forward an optional
 * message and inner exception to the base.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Exceptions
{
    [Serializable]
    public class ConfigFileException : Exception
    {
        public ConfigFileException()
        {
        }

        public ConfigFileException(string message) : base(message)
        {
        }

        public ConfigFileException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
