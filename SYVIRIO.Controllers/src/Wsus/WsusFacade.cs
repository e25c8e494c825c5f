/*
 * Static entry points that create a new WsusConnectionFactory on each call, connect, and use the
 * connection for one task: creating a synchronizer, reading the signing certificate, or reading
 * enabled languages. A connect call that yields null makes the result null through the ?. operator
 * instead of throwing.
 */
using System;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Wsus
{
    public static class WsusFacade
    {
        public static async Task<IWsusSynchronizer> CreateSynchronizerAsync(SettingsData settingsData)
        {
            var factory = new WsusConnectionFactory();
            return (await factory.ConnectAsync(settingsData).ConfigureAwait(continueOnCapturedContext: false))?.CreateSynchronizer();
        }

        /// <summary>
        /// A supplied connection is used directly and is not guarded. Otherwise stored settings are
        /// loaded and a connection is made, and recoverable failures on that path are logged and
        /// give null.
        /// </summary>
        public static async Task<X509Certificate2> FindSigningCertificateAsync(IWsusConnection candidateConnection)
        {
            if (candidateConnection != null)
            {
                return candidateConnection.SigningCertificate();
            }

            try
            {
                var factory = new WsusConnectionFactory();
                return (await factory.LoadSettingsAndConnectAsync().ConfigureAwait(continueOnCapturedContext: false))?.SigningCertificate();
            }
            catch (Exception exception) when (exception.IsRecoverable())
            {
                Logging.WriteLog(exception);

                return null;
            }
        }

        public static async Task<StringCollection> FindWsusLanguagesAsync(WsusServer wsusServer)
        {
            var factory = new WsusConnectionFactory();
            // A null result means either that the connection could not be made or that all
            // languages are enabled.
            return (await factory.ConnectAsync(wsusServer).ConfigureAwait(continueOnCapturedContext: false))?.CreateAccessor().WsusLanguages();
        }
    }
}
