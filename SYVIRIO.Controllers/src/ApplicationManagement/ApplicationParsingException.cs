using System;

namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// An application's catalog data (its deployment types, requirements, detection, installers)
    /// could not be read or turned into an application.
    /// </summary>
    [Serializable]
    public sealed class ApplicationParsingException : Exception
    {
        public ApplicationParsingException(string message)
            : base(message)
        {
        }

        public ApplicationParsingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
