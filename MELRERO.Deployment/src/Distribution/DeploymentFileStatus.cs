/*
 * Records one event about one file deployed to one target machine, with an optional error. The
 * constructor validates its arguments and then takes a sequence number from the shared
 * DeploymentContext, so the records of one context can be ordered.
 */
using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    public sealed class DeploymentFileStatus
    {
        private readonly DeploymentContext _deploymentContext;
        private readonly DeploymentFileTarget _deploymentFileTarget;
        private readonly Exception _error;
        private readonly DeploymentStatusId _eventId;
        private readonly short _sequence;
        private readonly TargetMachine _target;

        public DeploymentFileStatus(TargetMachine target, DeploymentContext deploymentContext,
            DeploymentFileTarget deploymentFileTarget, Exception error, DeploymentStatusId eventId)
            : this(target, deploymentContext, deploymentFileTarget, eventId)
        {
            // The error is stored after the chained constructor has run its checks and taken the
            // sequence number. A null error is allowed and leaves Error null.
            this._error = error;
        }

        public DeploymentFileStatus(TargetMachine target, DeploymentContext deploymentContext,
            DeploymentFileTarget deploymentFileTarget, DeploymentStatusId eventId)
        {
            Argument.NotNull(target, nameof (target));
            Argument.NotNull(deploymentContext, nameof (deploymentContext));
            Argument.NotNull(deploymentFileTarget, nameof (deploymentFileTarget));
            this._target = target;
            this._deploymentContext = deploymentContext;
            this._deploymentFileTarget = deploymentFileTarget;
            this._eventId = eventId;
            // The long counter is cast to short. In an unchecked context, a value past 32767
            // wraps, so 32768 becomes -32768.
            this._sequence = (short) deploymentContext.NextStatusSequenceNumber();
        }

        public DeploymentContext DeploymentContext => this._deploymentContext;

        public DeploymentFileTarget DeploymentFileTarget => this._deploymentFileTarget;

        public Exception Error => this._error;

        public DeploymentStatusId EventId => this._eventId;

        public short Sequence => this._sequence;

        public TargetMachine Target => this._target;
    }
}
