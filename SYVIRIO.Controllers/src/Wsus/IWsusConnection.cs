/*
 * Exposes a WSUS connection's certificate state and version mismatch flag, and creates
 * IWsusAccessor and IWsusSynchronizer objects from it.
 */
using System.Security.Cryptography.X509Certificates;

namespace SYVIRIO.Controllers.Wsus
{
    public interface IWsusConnection
    {
        string CertificateMessage { get; }
        bool VersionMismatch { get; }

        bool CertificateExists();

        IWsusAccessor CreateAccessor();

        IWsusSynchronizer CreateSynchronizer();
        X509Certificate2 SigningCertificate();
    }
}
