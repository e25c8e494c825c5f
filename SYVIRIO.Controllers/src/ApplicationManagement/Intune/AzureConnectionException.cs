using System;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// Signing in to Intune, or a request to it, failed.
    /// </summary>
    [Serializable]
    public sealed class AzureConnectionException : Exception
    {
        public AzureConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
