using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
    internal static class LicensingConnectionErrorExtensions
    {
        /// <summary>
        /// The message for a connection error; null where there is none, so that callers fall back
        /// to the exception's text.
        /// </summary>
        internal static string ToLocalizedString(this LicensingConnectionError connectionError)
        {
            switch (connectionError)
            {
                case LicensingConnectionError.ConnectionTimeout:
                    return Resources.ErrorServerUnavailable;
                case LicensingConnectionError.UnauthorizedAccess:
                    return Resources.ErrorUnauthorizedAccess;
                default:
                    return null;
            }
        }
    }
}
