using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Checks the expiration of the WSUS server's signing certificate: reads the certificate through the connection
    /// that the settings name, has <see cref="AppDataCertificateChecker"/> bring the next warning date in the
    /// settings up to date, and tells whether the certificate warning is due.
    /// </summary>
    public sealed class CertificateChecker
    {
        private readonly AppDataCertificateChecker _appDataChecker;

        public CertificateChecker(AppDataCertificateChecker appDataChecker)
        {
            Argument.NotNull(appDataChecker, nameof(appDataChecker));

            _appDataChecker = appDataChecker;
        }

        /// <summary>
        /// Whole days until the certificate expires; zero or less once it has expired.
        /// </summary>
        public int DaysToExpire { get; private set; }

        public DateTime ExpirationDate { get; private set; }

        public bool NeedsCertWarning { get; private set; }

        public bool WarningRequired => NeedsCertWarning;

        /// <summary>
        /// Connects to the WSUS server of the settings and reads its signing certificate. No warning is needed when
        /// there is no connection or no certificate.
        /// </summary>
        public async Task ConnectAndUpdateCertWarningDateAsync(SettingsData settingsData, CancellationToken cancellationToken)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            NeedsCertWarning = false;
            IWsusConnection connection = await new WsusConnectionFactory().ConnectAsync(settingsData).ConfigureAwait(false);
            X509Certificate2 certificate = connection?.SigningCertificate();
            if (certificate == null)
            {
                return;
            }

            ExpirationDate = certificate.NotAfter.ToUniversalTime();
            DaysToExpire = (ExpirationDate - DateTime.UtcNow).Days;

            if (_appDataChecker.UpdateCertWarningDate(settingsData, ExpirationDate))
            {
                await settingsData.SaveAsync(cancellationToken).ConfigureAwait(false);
            }

            NeedsCertWarning = _appDataChecker.IsWarningDue(settingsData);
        }
    }
}
