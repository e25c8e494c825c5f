using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents data sent to a console as part of an update.</summary>
    public sealed class ConsoleUpdate
    {
        private readonly X509Certificate2 _certificate;
        private readonly X509Certificate2Collection _certificateChain;
        /// <summary>
        /// Friendly name and version are set together: both null from the short constructor, both
        /// non-null from the long one, never just one of them.
        /// </summary>
        private readonly string _consoleFriendlyName;
        private readonly ConsoleIdentity _consoleIdentity;
        private readonly Version _consoleVersion;
        private readonly long _resultQuota;

        /// <summary>Initializes a new instance of the <see cref="ConsoleUpdate"/> class.</summary>
        /// <param name="consoleIdentity">The console identity.</param>
        /// <param name="certificate">The console's signing certificate.</param>
        /// <param name="certificateChain">
        ///     A collection containing the certificates issuing authority certificates back to
        ///     the root.
        /// </param>
        /// <param name="resultQuota">The result store quota.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="certificate"/> or <paramref name="certificateChain"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="resultQuota"/> is negative.</exception>
        public ConsoleUpdate(
            ConsoleIdentity consoleIdentity,
            X509Certificate2 certificate,
            X509Certificate2Collection certificateChain,
            long resultQuota )
        {
            // Null checks come before the quota check, so a null certificate is reported even when
            // the quota is also negative.
            Argument.NotNull( certificate, nameof( certificate ) );
            Argument.NotNull( certificateChain, nameof( certificateChain ) );
            // Zero is a valid quota; only negative values are rejected.
            Argument.Nonnegative( resultQuota, nameof( resultQuota ) );

            // The certificate and chain are kept by reference and not disposed here; an empty
            // chain is accepted.
            _certificate = certificate;
            _certificateChain = certificateChain;
            // This constructor leaves the friendly name and version unset, so ConsoleFriendlyName
            // and ConsoleVersion return null.
            _consoleFriendlyName = null;
            _consoleIdentity = consoleIdentity;
            _consoleVersion = null;
            _resultQuota = resultQuota;
        }

        /// <summary>Initializes a new instance of the <see cref="ConsoleUpdate"/> class.</summary>
        /// <param name="consoleIdentity">The console identity.</param>
        /// <param name="certificate">The console's signing certificate.</param>
        /// <param name="certificateChain">
        ///     A collection containing the certificates issuing authority certificates back to
        ///     the root.
        /// </param>
        /// <param name="resultQuota">The result store quota.</param>
        /// <param name="consoleFriendlyName">The friendly name of the console.</param>
        /// <param name="consoleVersion">The version of the console.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="certificate"/>, <paramref name="certificateChain"/>,
        /// <paramref name="consoleFriendlyName"/> or <paramref name="consoleVersion"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="consoleFriendlyName"/> is an empty string.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="resultQuota"/> is negative.</exception>
        public ConsoleUpdate(
            ConsoleIdentity consoleIdentity,
            X509Certificate2 certificate,
            X509Certificate2Collection certificateChain,
            long resultQuota,
            string consoleFriendlyName,
            Version consoleVersion )
        {
            Argument.NotNull( certificate, nameof( certificate ) );
            Argument.NotNull( certificateChain, nameof( certificateChain ) );
            // Unlike the short constructor, this one requires both a non-empty friendly name and a
            // non-null version.
            Argument.NotNullOrEmpty( consoleFriendlyName, nameof( consoleFriendlyName ) );
            Argument.NotNull( consoleVersion, nameof( consoleVersion ) );
            Argument.Nonnegative( resultQuota, nameof( resultQuota ) );

            _certificate = certificate;
            _certificateChain = certificateChain;
            _consoleFriendlyName = consoleFriendlyName;
            _consoleIdentity = consoleIdentity;
            _consoleVersion = consoleVersion;
            _resultQuota = resultQuota;
        }

        /// <summary>Gets the console's signing certificate.</summary>
        /// <value>The console's signing certificate.</value>
        public X509Certificate2 Certificate => _certificate;

        /// <summary>Gets a collection containing the certificates issuing authority certificates back to the root.</summary>
        /// <value>A collection containing the certificates issuing authority certificates back to the root.</value>
        [SuppressMessage( "Microsoft.Usage", "CA2235:MarkAllNonSerializableFields" )]
        public X509Certificate2Collection CertificateChain => _certificateChain;

        /// <summary>Gets the friendly name of the console.</summary>
        /// <value>The friendly name of the console. This property may return null.</value>
        public string ConsoleFriendlyName => _consoleFriendlyName;

        /// <summary>Gets the console identity.</summary>
        /// <value>The console identity.</value>
        public ConsoleIdentity ConsoleIdentity => _consoleIdentity;

        /// <summary>Gets the version of the console.</summary>
        /// <value>The version of the console. This property may return null.</value>
        public Version ConsoleVersion => _consoleVersion;

        /// <summary>Gets the result store quota.</summary>
        /// <value>The result store quota.</value>
        public long ResultQuota => _resultQuota;
    }
}
