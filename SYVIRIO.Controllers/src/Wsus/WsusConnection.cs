using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;
using Microsoft.UpdateServices.Administration;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Wsus
{
    /// <summary>
    /// An open connection to a WSUS server, made by <see cref="WsusConnectionFactory"/>: hands out accessors and
    /// synchronizers bound to the server and its configuration, and reads the server's signing certificate.
    /// </summary>
    public sealed class WsusConnection : IWsusConnection
    {
        private readonly IUpdateServer _wsusServer;
        private readonly IUpdateServerConfiguration _wsusConfiguration;
        private readonly Dictionary<Guid, Tuple<PackageUpdateClassification, string>> _classificationMap;

        internal WsusConnection(
            IUpdateServer wsusServer,
            IUpdateServerConfiguration wsusConfiguration,
            Dictionary<Guid, Tuple<PackageUpdateClassification, string>> classificationMap)
        {
            _wsusServer = wsusServer;
            _wsusConfiguration = wsusConfiguration;
            _classificationMap = classificationMap;
        }

        public string CertificateMessage { get; private set; }

        /// <summary>
        /// True when the server reports a lower version than the loaded administration assembly
        /// that defines IUpdateServer.
        /// </summary>
        public bool VersionMismatch =>
            _wsusServer.Version < Assembly.GetAssembly(typeof(IUpdateServer)).GetName().Version;

        /// <summary>
        /// Reads the certificate anew on each call, so it also sets or clears CertificateMessage.
        /// </summary>
        public bool CertificateExists() => SigningCertificate() != null;

        public IWsusAccessor CreateAccessor() => new WsusAccessor(_wsusServer, _wsusConfiguration);

        public IWsusSynchronizer CreateSynchronizer() => new WsusSynchronizer(_wsusServer, _wsusConfiguration, _classificationMap);

        /// <summary>
        /// The server's signing certificate, or null (with <see cref="CertificateMessage"/> set) when it has none.
        /// </summary>
        public X509Certificate2 SigningCertificate()
        {
            // GetSigningCertificate writes to a file path, so the certificate passes through a
            // temporary file, deleted in finally on success and on failure.
            string tempFile = Path.GetTempFileName();
            try
            {
                _wsusConfiguration.GetSigningCertificate(tempFile);
                var certificate = new X509Certificate2(tempFile);
                // A successful read clears any message left by an earlier failure.
                CertificateMessage = null;
                return certificate;
            }
            catch (Exception exception)
            {
                // Critical exceptions propagate; any other failure is logged and becomes a null
                // result with CertificateMessage set.
                if (exception.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(Resources.ExceptionMessage_3, exception.GetType(), exception.Message, exception.InnerException?.Message);
                CertificateMessage = Resources.CertificateLoadError;
                return null;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }
    }
}
