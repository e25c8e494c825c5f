/*
 * Maps each ServerLicenseStatus value to a localized resource string for display in the activation
 * UI. Valid, InvalidLogin, Unknown, MissingBaseSku, InsufficientSeats and ServerUnavailable each
 * have their own text.
 */
using System.Diagnostics.CodeAnalysis;
using MELRERO.Licensing.Lea;
using SYVIRIO.Activation.Properties;

namespace SYVIRIO.Activation
{
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    internal static class LeaServerLicenseStatusResourceExtensions
    {
        #region Public Methods

        public static string ToLocalizedString(this ServerLicenseStatus statusCode)
        {
            switch (statusCode)
            {
            case ServerLicenseStatus.Valid:
                return Resources.Valid;

            case ServerLicenseStatus.InvalidLogin:
                return Resources.InvalidLogin;

            case ServerLicenseStatus.Unknown:
                return Resources.Unknown;

            case ServerLicenseStatus.MissingBaseSku:
                return Resources.ErrorLeaMissingBaseSku;

            case ServerLicenseStatus.InsufficientSeats:
                return Resources.InsufficientSeats;

            case ServerLicenseStatus.ServerUnavailable:
                return Resources.LicenseServerUnavailable;

            // Any status not listed above, including values added later to the enum, shows the
            // generic UnknownError text.
            default:
                return Resources.UnknownError;
            }
        }

        #endregion
    }
}
