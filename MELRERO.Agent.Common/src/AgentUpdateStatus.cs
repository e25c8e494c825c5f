/*
 * Holds an immutable snapshot of an agent's reported state: its identity, framework version,
 * current policy id and version, raw engine status bytes, last check-in time, acknowledged
 * attachment ids and machine details. The public constructor takes every value from the caller.
 * CreateAsUninstalled builds a copy through the private constructor, which drops the policy id and
 * version so the agent appears to hold no policy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    public sealed class AgentUpdateStatus
    {
        /// <summary>
        /// Filled from a snapshot of the caller's sequence, so later changes to that sequence are
        /// not seen here; the uninstalled copy shares this same array.
        /// </summary>
        private readonly Guid[] _acknowledgedAttachments;
        private readonly AgentIdentity _agentId;
        private readonly Guid? _currentPolicyId;
        private readonly uint? _currentPolicyVersion;
        private readonly byte[] _engineStatusAll;
        private readonly Version _frameworkVersion;
        private readonly DateTime _lastCheckIn;
        private readonly MachineInformation _machineInformation;

        [CLSCompliant(false)]
        public AgentUpdateStatus(AgentIdentity agentId,
                                 Version frameworkVersion,
                                 Guid? currentPolicyId,
                                 uint? currentPolicyVersion,
                                 byte[] engineStatusAll,
                                 DateTime lastCheckIn,
                                 IEnumerable<Guid> acknowledgedAttachments,
                                 MachineInformation machineInformation)
        {
            // Only the attachment list is checked; the other reference arguments, including
            // engineStatusAll, may be null and are stored as given.
            Argument.NotNull(acknowledgedAttachments, "acknowledgedAttachments");

            _agentId = agentId;
            _frameworkVersion = frameworkVersion;
            _currentPolicyId = currentPolicyId;
            _currentPolicyVersion = currentPolicyVersion;
            _engineStatusAll = engineStatusAll;
            _lastCheckIn = lastCheckIn;
            _machineInformation = machineInformation;
            // Enumerates the sequence once, here, so a deferred query runs at construction rather
            // than on each read of AcknowledgedAttachments.
            _acknowledgedAttachments = acknowledgedAttachments.ToArray();
        }

        private AgentUpdateStatus(AgentUpdateStatus other, bool uninstall)
        {
            _agentId = other._agentId;
            // With uninstall true, both nullable policy fields become null: a status with policy
            // version 7 yields a copy whose CurrentPolicyVersion has no value, while false would
            // keep 7.
            _currentPolicyId = uninstall ? null : other._currentPolicyId;
            _currentPolicyVersion = uninstall ? null : other._currentPolicyVersion;
            _machineInformation = other._machineInformation;
            _lastCheckIn = other._lastCheckIn;
            _acknowledgedAttachments = other._acknowledgedAttachments;
        }

        public AgentIdentity AgentId
        {
            get { return _agentId; }
        }

        public Guid? CurrentPolicyId
        {
            get { return _currentPolicyId; }
        }

        [CLSCompliant(false)]
        public uint? CurrentPolicyVersion
        {
            get { return _currentPolicyVersion; }
        }

        public MachineInformation MachineInfo
        {
            get { return _machineInformation; }
        }

        public byte[] EngineStatusAll
        {
            get { return _engineStatusAll; }
        }

        public DateTime LastCheckIn
        {
            get { return _lastCheckIn; }
        }

        public Version FrameworkVersion
        {
            get { return _frameworkVersion; }
        }

        public IEnumerable<Guid> AcknowledgedAttachments
        {
            get { return _acknowledgedAttachments; }
        }

        public static AgentUpdateStatus CreateAsUninstalled(AgentUpdateStatus other)
        {
            return new AgentUpdateStatus(other, true);
        }
    }
}
