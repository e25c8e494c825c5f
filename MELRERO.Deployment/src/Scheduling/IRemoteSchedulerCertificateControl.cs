using System.Security.Cryptography.X509Certificates;
using MELRERO.Engines;

namespace MELRERO.Deployment.Scheduling
{
    /// <summary>
    /// Interface to install a console certificate on a remote scheduler and retrieve its machine certificate.
    /// </summary>
    public interface IRemoteSchedulerCertificateControl
    {
        /// <summary>
        /// Installs the scheduler, enabling the local machine to be a remote scheduler.
        /// </summary>
        /// <param name="schedulerPort">The port at which the remote scheduler should be accessible.</param>
        /// <param name="connectionMethod">The encryption method for traffic on the port.</param>
        /// <param name="consoleCertificate">The console's certificate, which will be installed in the remote scheduler.</param>
        /// <param name="localDataFiles">The directory that holds the installation files.</param>
        /// <param name="installDirectory">The directory on this machine where the remote scheduler files will be installed.</param>
        X509Certificate2 InstallOrRetrieveRemoteCertificate(int schedulerPort, ConnectionMethod connectionMethod, X509Certificate consoleCertificate,
            string localDataFiles, string installDirectory = null);
    }
}
