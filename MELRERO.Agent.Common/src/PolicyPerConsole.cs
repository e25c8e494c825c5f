using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a policy as defined on one console.</summary>
    public sealed class PolicyPerConsole
    {
        private readonly byte[] _policyBlob;
        private readonly PolicyIdentification _policyVerboseId;

        /// <summary>Initializes a new instance of the <see cref="PolicyPerConsole"/> class.</summary>
        /// <param name="policyVerboseId">The verbose identity of the policy.</param>
        /// <param name="policyBlob">The serialized policy.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="policyBlob"/> is null.</exception>
        public PolicyPerConsole( PolicyIdentification policyVerboseId, byte[] policyBlob )
        {
            Argument.NotNull( policyBlob, nameof( policyBlob ) );

            _policyVerboseId = policyVerboseId;
            _policyBlob = policyBlob;
        }

        /// <summary>Gets the verbose identity of the policy.</summary>
        /// <value>The verbose identity of the policy.</value>
        public PolicyIdentification PolicyVerboseId => _policyVerboseId;

        /// <summary>Gets the serialized policy.</summary>
        /// <returns>The serialized policy.</returns>
        public byte[] GetPolicyBlob() => _policyBlob;
    }
}
