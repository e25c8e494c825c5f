using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents agent state information.</summary>
    public sealed class AgentState
    {
        /// <summary>
        /// Every field is readonly; within this type a changed state comes only from
        /// CreateAsUninstalled, which builds a new instance.
        /// </summary>
        private readonly Guid[] _acknowledgedAttachments;
        private readonly AgentIdentity _agentId;
        private readonly long _credentialsSerialNumber;
        private readonly byte[] _engineStatusAll;
        private readonly Version _frameworkVersion;
        private readonly DateTime _lastCheckIn;
        private readonly long _licenseSerialNumber;
        private readonly MachineInformation _machineInformation;
        private readonly long _policyAssignmentSerialNumber;
        /// <summary>
        /// Both policy fields are nullable; the uninstalled copy sets both to null together.
        /// </summary>
        private readonly Guid? _policyId;
        private readonly uint? _policyVersion;

        /// <summary>Initializes a new instance of the <see cref="AgentState"/> class.</summary>
        /// <param name="agentId">The agent ID.</param>
        /// <param name="frameworkVersion">The framework version of the agent.</param>
        /// <param name="credentialsSerialNumber">The serial number of the agent's credentials.</param>
        /// <param name="licenseSerialNumber">The serial number of the agent's license.</param>
        /// <param name="policyId">The agent's assigned policy ID.</param>
        /// <param name="policyVersion">The agent's assigned policy version.</param>
        /// <param name="policyAssignmentSerialNumber">The agent's serial number of the policy assignment.</param>
        /// <param name="engineStatusAll">The agent's engine status information.</param>
        /// <param name="lastCheckIn">The agent's last check in time.</param>
        /// <param name="acknowledgedAttachments">The agent's container for attachment IDs that it has received.</param>
        /// <param name="machineInformation">The agent's system hardware properties.</param>
        /// <exception cref="ArgumentNullException"><paramref name="acknowledgedAttachments"/> is null.</exception>
        [SuppressMessage( "Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint" ),
         CLSCompliant( false )]
        public AgentState(
            AgentIdentity agentId,
            Version frameworkVersion,
            long credentialsSerialNumber,
            long licenseSerialNumber,
            Guid? policyId,
            uint? policyVersion,
            long policyAssignmentSerialNumber,
            byte[] engineStatusAll,
            DateTime lastCheckIn,
            IEnumerable<Guid> acknowledgedAttachments,
            MachineInformation machineInformation )
        {
            // Only acknowledgedAttachments is checked; frameworkVersion, engineStatusAll and
            // machineInformation may be null.
            Argument.NotNull( acknowledgedAttachments, nameof( acknowledgedAttachments ) );

            _agentId = agentId;
            _frameworkVersion = frameworkVersion;
            _credentialsSerialNumber = credentialsSerialNumber;
            _licenseSerialNumber = licenseSerialNumber;
            _policyAssignmentSerialNumber = policyAssignmentSerialNumber;
            _policyId = policyId;
            _policyVersion = policyVersion;
            // The engine status buffer is stored without copying.
            _engineStatusAll = engineStatusAll;
            _lastCheckIn = lastCheckIn;
            _machineInformation = machineInformation;
            // ToArray takes a snapshot, so later changes to the caller's sequence do not show;
            // duplicates and an empty sequence are kept as given.
            _acknowledgedAttachments = acknowledgedAttachments.ToArray();
        }

        /// <summary>
        /// Copies the other state field by field; with uninstall set, the policy ID and version are
        /// cleared, while the assignment serial number, credentials, license serial and check-in
        /// time carry over.
        /// </summary>
        private AgentState( AgentState other, bool uninstall )
        {
            _agentId = other._agentId;
            _frameworkVersion = other._frameworkVersion;
            _credentialsSerialNumber = other._credentialsSerialNumber;
            _licenseSerialNumber = other._licenseSerialNumber;
            _policyId = uninstall ? null : other._policyId;
            _policyVersion = uninstall ? (uint?) null : other._policyVersion;
            _policyAssignmentSerialNumber = other._policyAssignmentSerialNumber;
            _machineInformation = other._machineInformation;
            _lastCheckIn = other._lastCheckIn;
            // Both instances share one array; this class never writes to it after construction.
            _acknowledgedAttachments = other._acknowledgedAttachments;
        }

        /// <summary>Gets a container for attachment IDs that the agent has received.</summary>
        /// <value>A container for attachment IDs that the agent has received.</value>
        public IReadOnlyList<Guid> AcknowledgedAttachments => _acknowledgedAttachments;

        /// <summary>Gets the identity of the agent.</summary>
        /// <value>The identity of the agent.</value>
        public AgentIdentity AgentId => _agentId;

        /// <summary>Gets the serial number of the agent's credentials.</summary>
        /// <value>The serial number of the agent's credentials.</value>
        public long CredentialsSerialNumber => _credentialsSerialNumber;

        /// <summary>Gets the version of the framework running on the agent.</summary>
        /// <value>The version of the framework running on the agent.</value>
        public Version FrameworkVersion => _frameworkVersion;

        /// <summary>Gets the time of the agent's last contact.</summary>
        /// <value>The time of the agent's last contact.</value>
        public DateTime LastCheckIn => _lastCheckIn;

        /// <summary>Gets the serial number of the agent's license.</summary>
        /// <value>The serial number of the agent's license.</value>
        public long LicenseSerialNumber => _licenseSerialNumber;

        /// <summary>Gets the system hardware properties.</summary>
        /// <value>The system hardware properties.</value>
        public MachineInformation MachineInfo => _machineInformation;

        /// <summary>Gets the agent's serial number of the policy assignment.</summary>
        /// <value>The agent's serial number of the policy assignment.</value>
        public long PolicyAssignmentSerialNumber => _policyAssignmentSerialNumber;

        /// <summary>Gets the identity of the agent's assigned policy.</summary>
        /// <value>The identity of the agent's assigned policy.</value>
        public Guid? PolicyId => _policyId;

        /// <summary>Gets the version of the agent's assigned policy.</summary>
        /// <value>The version of the agent's assigned policy.</value>
        [SuppressMessage( "Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint" ),
         CLSCompliant( false )]
        public uint? PolicyVersion => _policyVersion;

        /// <summary>Creates a state instance for a previously unsinstalled agent.</summary>
        /// <param name="other">The original state object.</param>
        /// <returns>A state object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="other"/> is null.</exception>
        public static AgentState CreateAsUninstalled( AgentState other )
        {
            // The original state is left unchanged; a new instance is returned.
            Argument.NotNull( other, nameof( other ) );
            return new AgentState( other, true );
        }

        /// <summary>Gets the raw buffer containing engine status information.</summary>
        /// <returns>A raw buffer containing engine status information.</returns>
        public byte[] GetEngineStatusAll()
        {
            // Returns the stored buffer itself, not a copy, and it may be null because the
            // constructor does not check it.
            return _engineStatusAll;
        }
    }
}
