using System;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents the information associated with a console.</summary>
    public sealed class ConsoleInformation
    {
        private readonly Guid _companyId;
        /// <summary>
        /// The console identity is not checked here; its own constructor rejects an empty GUID.
        /// </summary>
        private readonly ConsoleIdentity _consoleId;
        private readonly string _friendlyName;
        /// <summary>
        /// Null is accepted for the last synchronization time.
        /// </summary>
        private readonly DateTime? _lastSynchronizedOn;
        private readonly Version _version;

        /// <summary>Initializes a new instance of the <see cref="ConsoleInformation"/> class.</summary>
        /// <param name="consoleId">The identity of the console.</param>
        /// <param name="friendlyName">The friendly name of the console.</param>
        /// <param name="version">The version of the console.</param>
        /// <param name="companyId">The identity of the console's company.</param>
        /// <param name="lastSynchronizedOn">The date and time when the console was last synchronized.</param>
        /// <exception cref="ArgumentNullException">Either <paramref name="friendlyName"/> or <paramref name="version"/> is null.</exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="friendlyName"/> is an empty string, or <paramref name="companyId"/> is an empty GUID.
        /// </exception>
        public ConsoleInformation(
            ConsoleIdentity consoleId,
            string friendlyName,
            Version version,
            Guid companyId,
            DateTime? lastSynchronizedOn )
        {
            // Checks run in this order, so when several arguments are bad the friendly name is
            // reported first; the version is checked for null only.
            Argument.NotNullOrEmpty( friendlyName, nameof( friendlyName ) );
            Argument.NotEmpty( companyId, nameof( companyId ) );
            Argument.NotNull( version, nameof( version ) );

            _companyId = companyId;
            _consoleId = consoleId;
            _friendlyName = friendlyName;
            _lastSynchronizedOn = lastSynchronizedOn;
            // Version is immutable, so sharing the caller's instance cannot change this console's
            // version.
            _version = version;
        }

        /// <summary>Gets the identity of the console's company.</summary>
        /// <value>The identity of the console's company.</value>
        public Guid CompanyId => _companyId;

        /// <summary>Gets the unique console identity.</summary>
        /// <value>The unique console identity.</value>
        public ConsoleIdentity ConsoleId => _consoleId;

        /// <summary>Gets the friendly name of the console.</summary>
        /// <value>The friendly name of the console. This property will never return null.</value>
        public string FriendlyName => _friendlyName;

        /// <summary>Gets the date and time when the console was last synchronized.</summary>
        /// <value>The date and time when the console was last synchronized.</value>
        public DateTime? LastSynchronizedOn => _lastSynchronizedOn;

        /// <summary>Gets the version of the console.</summary>
        /// <value>The version of the console.</value>
        public Version Version => _version;
    }
}
