using System.Security.Cryptography.X509Certificates;

namespace Dalrotia.SoftwareUpdater.ConfigurationManager.Signature
{
    /// <summary>
    /// Certificate Container
    /// </summary>
    internal class CertifcateContainer
    {
        /// <summary>
        /// Set only in the constructor and never replaced.
        /// </summary>
        private readonly X509Certificate certificate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CertifcateContainer"/> class.
        /// </summary>
        /// <param name="certificateToLoad">The certificate to load.</param>
        internal CertifcateContainer(byte[] certificateToLoad)
        {
            // Throws if the bytes cannot be read as a certificate.
            certificate = new X509Certificate(certificateToLoad);
        }

        /// <summary>
        /// Gets the X509Certificate certificate
        /// </summary>
        public X509Certificate Certificate
        {
            get { return certificate; }
        }
    }
}
