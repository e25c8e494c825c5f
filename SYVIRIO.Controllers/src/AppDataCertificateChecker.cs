using System;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The certificate warning's dates in the application settings: the warning starts
    /// <see cref="SettingsData.CertWarningDays"/> before the certificate expires, and comes again on
    /// <see cref="SettingsData.NextCertWarningDate"/>, which the certificate warning dialog moves on.
    /// </summary>
    public sealed class AppDataCertificateChecker
    {
        /// <summary>
        /// Sets the next warning date to the start of the warning period of the certificate that expires on
        /// <paramref name="expirationDate"/> when the date kept is none of that certificate's (never set, or left
        /// from an earlier certificate). Returns true when it changed the settings.
        /// </summary>
        public bool UpdateCertWarningDate(SettingsData settingsData, DateTime expirationDate)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            // A delay chosen in the warning dialog ends at the latest on the expiration date, or a day after
            // today once the certificate has expired.
            DateTime warningStart = expirationDate.AddDays(-settingsData.CertWarningDays);
            DateTime latest = expirationDate > DateTime.UtcNow ? expirationDate : DateTime.UtcNow.AddDays(1);
            if (settingsData.NextCertWarningDate >= warningStart && settingsData.NextCertWarningDate <= latest)
            {
                return false;
            }

            settingsData.NextCertWarningDate = warningStart;
            return true;
        }

        public bool IsWarningDue(SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            return DateTime.UtcNow >= settingsData.NextCertWarningDate;
        }
    }
}
