using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents information returned when registering with the console.</summary>
    public sealed class AgentRegistration
    {
        /// <summary>
        /// The issued certificate is optional: the two-argument constructor passes null, so
        /// IssuedCertificate may be null while the console certificate and chain never are.
        /// </summary>
        private readonly X509Certificate2Collection _certificationChain;
        private readonly X509Certificate2 _consoleCertificate;
        private readonly X509Certificate2 _issuedCertificate;

        /// <summary>Initializes a new instance of the <see cref="AgentRegistration"/> class.</summary>
        /// <param name="consoleCertificate">The console's signing certificate.</param>
        /// <param name="certificationChain">
        ///     A collection containing the certificates issuing authority certificates back to the root.
        /// </param>
        /// <param name="certificate">The issued certificate.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="consoleCertificate"/> or <paramref name="certificationChain"/> is null.
        /// </exception>
        public AgentRegistration(
            X509Certificate2 consoleCertificate,
            X509Certificate2Collection certificationChain,
            X509Certificate2 certificate )
        {
            // Only the console certificate and the chain are checked; certificate is not, which is
            // what lets the two-argument constructor pass null.
            Argument.NotNull( consoleCertificate, nameof( consoleCertificate ) );
            Argument.NotNull( certificationChain, nameof( certificationChain ) );

            // The chain collection is kept by reference, and an empty one is accepted; later
            // changes made to it through another reference show here.
            _certificationChain = certificationChain;
            _consoleCertificate = consoleCertificate;
            _issuedCertificate = certificate;
        }

        /// <summary>Initializes a new instance of the <see cref="AgentRegistration"/> class.</summary>
        /// <param name="consoleCertificate">The console's signing certificate.</param>
        /// <param name="certificationChain">
        ///     A collection containing the certificates issuing authority certificates back to
        ///     the root.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="consoleCertificate"/> or <paramref name="certificationChain"/> is null.
        /// </exception>
        public AgentRegistration( X509Certificate2 consoleCertificate, X509Certificate2Collection certificationChain )
            : this( consoleCertificate, certificationChain, null )
        {
        }

        /// <summary>Gets a collection containing the certificates issuing authority certificates back to the root.</summary>
        /// <value>A collection containing the certificates issuing authority certificates back to the root.</value>
        public X509Certificate2Collection CertificationChain => _certificationChain;

        /// <summary>Gets the console's signing certificate.</summary>
        /// <value>The console's signing certificate.</value>
        public X509Certificate2 ConsoleCertificate => _consoleCertificate;

        /// <summary>Gets the issued certificate.</summary>
        /// <value>The issued certificate.</value>
        public X509Certificate2 IssuedCertificate => _issuedCertificate;
    }
}
