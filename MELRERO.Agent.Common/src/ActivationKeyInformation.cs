using System;
using System.Collections.Generic;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Provides information about an activation key.</summary>
    public class ActivationKeyInformation
    {
        /// <summary>
        /// Every field is readonly and set once in the constructor; this type offers no way to
        /// change a key's counts or validity window afterwards.
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> _additionalProperties;
        private readonly int _availableActivationCount;
        private readonly Guid _consoleId;
        private readonly string _createdBy;
        private readonly int _initialActivationCount;
        private readonly DateTime _notBefore;
        private readonly DateTime _notOnOrAfter;
        private readonly Guid _policyId;

        /// <summary>Initializes a new instance of the <see cref="ActivationKeyInformation"/> class.</summary>
        /// <param name="initialActivationCount">The number of times the activation key can be used.</param>
        /// <param name="availableActivationCount">The number of times the activation key remains available for use.</param>
        /// <param name="consoleId">The identity of the activation key's associated console.</param>
        /// <param name="createdBy">The identity of the activation key's creator.</param>
        /// <param name="notBefore">The date and time when the activation key becomes valid.</param>
        /// <param name="notOnOrAfter">The date and time when the activation key expires.</param>
        /// <param name="policyId">The identity of the activation key's associated policy.</param>
        /// <param name="additionalProperties">The activation key's additional properties.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="createdBy"/> or <paramref name="additionalProperties"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Either <paramref name="initialActivationCount"/> or <paramref name="availableActivationCount"/> is negative.
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="createdBy"/> is an empty string.</exception>
        public ActivationKeyInformation(
            int initialActivationCount,
            int availableActivationCount,
            Guid consoleId,
            string createdBy,
            DateTime notBefore,
            DateTime notOnOrAfter,
            Guid policyId,
            IReadOnlyDictionary<string, string> additionalProperties )
        {
            // Only the sign of each count is checked: zero is accepted for both, and the two
            // counts are not compared with each other.
            Argument.Nonnegative( initialActivationCount, nameof( initialActivationCount ) );
            Argument.Nonnegative( availableActivationCount, nameof( availableActivationCount ) );
            // createdBy must be non-empty; consoleId and policyId are taken as they are, without
            // any check.
            Argument.NotNullOrEmpty( createdBy, nameof( createdBy ) );
            // The dictionary is kept by reference, so AdditionalProperties returns the caller's
            // own instance; an empty dictionary is accepted.
            Argument.NotNull( additionalProperties, nameof( additionalProperties ) );

            _initialActivationCount = initialActivationCount;
            _availableActivationCount = availableActivationCount;
            _consoleId = consoleId;
            _createdBy = createdBy;
            // The dates are stored as given, with their DateTimeKind unchanged, and no order
            // between NotBefore and NotOnOrAfter is enforced here.
            _notBefore = notBefore;
            _notOnOrAfter = notOnOrAfter;
            _policyId = policyId;
            _additionalProperties = additionalProperties;
        }

        /// <summary>Gets the activation key's additional properties.</summary>
        /// <value>The activation key's additional properties.</value>
        public IReadOnlyDictionary<string, string> AdditionalProperties => _additionalProperties;

        /// <summary>Gets the number of times the activation key can still be used.</summary>
        /// <value>The number of times the activation key can still be used.</value>
        public int AvailableActivationCount => _availableActivationCount;

        /// <summary>Gets the identity of the activation key's associated console.</summary>
        /// <value>The identity of the activation key's associated console.</value>
        public Guid ConsoleId => _consoleId;

        /// <summary>Gets the identity of the activation key's creator.</summary>
        /// <value>The identity of the activation key's creator.</value>
        public string CreatedBy => _createdBy;

        /// <summary>Gets the number of times the activation key can be used, originally.</summary>
        /// <value>The number of times the activation key can be used, originally.</value>
        public int InitialActivationCount => _initialActivationCount;

        /// <summary>Gets the date and time when the activation key becomes valid.</summary>
        /// <value>The date and time when the activation key becomes valid.</value>
        public DateTime NotBefore => _notBefore;

        /// <summary>Gets the date and time when the activation key expires.</summary>
        /// <value>The date and time when the activation key expires.</value>
        public DateTime NotOnOrAfter => _notOnOrAfter;

        /// <summary>Gets the identity of the activation key's associated policy.</summary>
        /// <value>The identity of the activation key's associated policy.</value>
        public Guid PolicyId => _policyId;
    }
}
