/*
 * Records one deployment event for a target machine, with an optional error and optional error
 * details, and numbers it from the DeploymentContext counter. The constructors that take an error
 * chain into the four-argument one, which rejects a null error. The constructor that takes only an
 * event id skips that check and leaves Error and ErrorDetails null.
 */
using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    public sealed class DeploymentStatus
    {
        private readonly DeploymentContext _deploymentContext;
        private readonly Exception _error;
        private readonly DeploymentStatusId _eventId;
        private readonly short _sequence;
        private readonly TargetMachine _target;
        private readonly string _errorDetails;

        /// <summary>
        /// No event id is given here, so EventId stays None. The four-argument constructor below
        /// does the same.
        /// </summary>
        public DeploymentStatus(TargetMachine target, DeploymentContext deploymentContext, Exception error)
            : this(target, deploymentContext, error, null)
        {
        }

        public DeploymentStatus(TargetMachine target, DeploymentContext deploymentContext, Exception error,
            string errorDetails)
        {
            Argument.NotNull(target, nameof (target));
            Argument.NotNull(deploymentContext, nameof (deploymentContext));
            Argument.NotNull(error, nameof (error));
            this._target = target;
            this._error = error;
            // Takes the next sequence number and casts it to short, so the number wraps past 32767
            // in the same way as a file status does.
            this._sequence = (short) deploymentContext.NextStatusSequenceNumber();
            this._deploymentContext = deploymentContext;
            this._errorDetails = errorDetails;
        }

        public DeploymentStatus(TargetMachine target, DeploymentContext deploymentContext, Exception error,
            string errorDetails, DeploymentStatusId eventId)
            : this(target, deploymentContext, error, errorDetails)
        {
            // The event id is set after the chained constructor returns, so this form ends with
            // the error, the details and the event id all set.
            this._eventId = eventId;
        }

        public DeploymentStatus(TargetMachine target, DeploymentContext deploymentContext, Exception error,
            DeploymentStatusId eventId)
            : this(target, deploymentContext, error, null)
        {
            this._eventId = eventId;
        }

        /// <summary>
        /// This is the only constructor without an error parameter. Here Error and ErrorDetails
        /// stay null.
        /// </summary>
        public DeploymentStatus(TargetMachine target, DeploymentContext deploymentContext,
            DeploymentStatusId eventId)
        {
            Argument.NotNull(target, nameof (target));
            Argument.NotNull(deploymentContext, nameof (deploymentContext));
            this._target = target;
            this._eventId = eventId;
            this._sequence = (short) deploymentContext.NextStatusSequenceNumber();
            this._deploymentContext = deploymentContext;
        }

        public DeploymentContext DeploymentContext => this._deploymentContext;

        public Exception Error => this._error;

        public DeploymentStatusId EventId => this._eventId;

        public short Sequence => this._sequence;

        public TargetMachine Target => this._target;

        public string ErrorDetails => this._errorDetails;
    }

}
