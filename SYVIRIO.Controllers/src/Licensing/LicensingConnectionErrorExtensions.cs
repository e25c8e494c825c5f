using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
    public static class LicensingConnectionErrorExtensions
    {
        /// <summary>
        /// The message for a connection error; null where there is none, so that callers fall back
        /// to the exception's text.
        /// </summary>
        public static string ToLocalizedString(this LicensingConnectionError connectionError)
        {
            switch (connectionError)
            {
                case LicensingConnectionError.ConnectionTimeout:
                    return Resources.ErrorServerUnavailable;
                case LicensingConnectionError.UnauthorizedAccess:
                    return Resources.ErrorUnauthorizedAccess;
                case LicensingConnectionError.ResponseError:
                    return MELRERO.Licensing.Common.ErrorNumber.Unexpected.ToLocalizedString();
                default:
                    return null;
            }
        }
    }
}
