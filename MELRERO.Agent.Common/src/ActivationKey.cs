using System;
using System.Diagnostics.CodeAnalysis;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an activation key.</summary>
    public sealed class ActivationKey
    {
        /// <summary>
        /// Both fields are readonly and set only in the constructor, so a key never changes after
        /// it is built.
        /// </summary>
        private readonly string _activationKeyValue;
        private readonly ActivationKeyInformation _information;

        /// <summary>Initializes a new instance of the <see cref="ActivationKey"/> class.</summary>
        /// <param name="activationKeyValue">The activation key value.</param>
        /// <param name="information">The key information.</param>
        /// <exception cref="ArgumentNullException">Either <paramref name="activationKeyValue"/> or <paramref name="information"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="activationKeyValue"/> is an empty string.</exception>
        public ActivationKey( string activationKeyValue, ActivationKeyInformation information )
        {
            // The value must be non-null and non-empty; the detail object is checked only for null
            // and is stored as given, without a copy.
            Argument.NotNullOrEmpty( activationKeyValue, nameof( activationKeyValue ) );
            Argument.NotNull( information, nameof( information ) );

            _activationKeyValue = activationKeyValue;
            _information = information;
        }

        /// <summary>Gets the activation key value.</summary>
        /// <value>The activation key value.</value>
        public string ActivationKeyValue => _activationKeyValue;

        /// <summary>Gets the key information.</summary>
        /// <value>The key information.</value>
        public ActivationKeyInformation Information => _information;
    }
}
