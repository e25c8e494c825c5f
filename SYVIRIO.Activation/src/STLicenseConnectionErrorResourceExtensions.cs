/*
 * Maps a connection timeout to the localized server-unavailable message; every other error value
 * yields null, leaving callers to choose text.
 */
using SYVIRIO.Activation.Properties;

namespace SYVIRIO.Activation
{
    internal static class STLicenseConnectionErrorResourceExtensions
    {
        internal static string ToLocalizedString(this STLicensingConnectionError connectionError)
        {
            if (connectionError == STLicensingConnectionError.ConnectionTimeout)
            {
                return Resources.ErrorServerUnavailable;
            }

            return null;
        }
    }
}
