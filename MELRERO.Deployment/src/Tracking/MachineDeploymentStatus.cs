using System;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	///   Represents the status for a specific deployment to a specific machine.
	/// </summary>
	public sealed class MachineDeploymentStatus
	{
		/// <summary>
		///   The globally unique identifier for the deployment globally.
		/// </summary>
		private readonly Guid _deploymentId;

		/// <summary>
		///   The ID of the machine that is to receive the deployment.
		/// </summary>
		private readonly int _machineId;

		/// <summary>
		///   Underlying <see cref="Message" />
		/// </summary>
		private readonly string _message;

		/// <summary>
		///   Underlying value for <see cref="NativeCode" />.
		///   This determines whether the patch management system provided its own error code that can be reflected upon by
		///   the user.
		/// </summary>
		private readonly int? _nativeCode;

		/// <summary>
		///   The overall state of the task.
		/// </summary>
		private readonly OverallTrackerState _overallState;

		/// <summary>
		///   The step in the process at which this failure occurred.
		/// </summary>
		private readonly short _sequence;

		/// <summary>
		///   The status of the deployment that caused this notification to occur.
		/// </summary>
		private readonly TrackerStatus _status;

		/// <summary>
		///   The timestamp of when the error occurred.
		/// </summary>
		private readonly DateTime _timestamp;

		/// <summary>
		///   Underlying value for <see cref="PatchStatus" />.
		///   This determines the overall patch status when the deployment has completed.
		/// </summary>
		private readonly TrackerStatus? _patchStatus;

		/// <summary>
		///   Initializes a new instance of the <see cref="MachineDeploymentStatus" /> class.
		/// </summary>
		/// <param name="deploymentId">
		///   The globally unique identifier for the deployment globally.
		/// </param>
		/// <param name="machineId">The ID of the machine that is to receive the deployment.</param>
		/// <param name="status">
		///   The status of the deployment that caused this notification to occur.
		/// </param>
		/// <param name="nativeCode">
		///   The patch management system error code.
		/// </param>
		/// <param name="message">
		///   The indexed message for the error event descriptor.
		/// </param>
		/// <param name="overallState">The overall state of the task.</param>
		/// <param name="sequence">
		///   The step in the process at which this failure occurred.
		/// </param>
		/// <param name="timestamp">The timestamp of when the error occurred.</param>
		/// <param name="patchStatus">
		///   If not <see langword="null" />, identifies the overall status of the patch deployment.
		/// </param>
		public MachineDeploymentStatus(Guid deploymentId, int machineId, TrackerStatus status,
			int? nativeCode, string message, OverallTrackerState overallState, short sequence,
			DateTime timestamp, TrackerStatus? patchStatus)
		{
			// No argument is checked, so message may be null and the ids are taken as given. All
			// fields are readonly, so the record cannot change after construction.
			_deploymentId = deploymentId;
			_machineId = machineId;
			_status = status;
			// A null native code means the patch management system supplied no error code of its
			// own.
			_nativeCode = nativeCode;
			_message = message;
			_overallState = overallState;
			_sequence = sequence;
			// The timestamp keeps whatever DateTimeKind the caller passed, because nothing here
			// converts it.
			_timestamp = timestamp;
			// This is null unless the record carries the overall patch outcome.
			_patchStatus = patchStatus;
		}

		/// <summary>
		///   Gets the deploymentId identifier.
		/// </summary>
		public Guid DeploymentId => _deploymentId;

		/// <summary>
		///   Gets the ID of the machine that is to receive the deployment.
		/// </summary>
		public int MachineId => _machineId;

		/// <summary>
		///   Gets the indexed message for the error event descriptor.
		/// </summary>
		public string Message => _message;

		/// <summary>
		///   Gets the native code.
		///   This determines whether the patch management system provided its own error code that can be reflected upon by
		///   the user.
		/// </summary>
		public int? NativeCode => _nativeCode;

		/// <summary>
		///   Gets the overall state of the task.
		/// </summary>
		public OverallTrackerState OverallState => _overallState;

		/// <summary>
		///   Gets the step in the process at which this failure occurred.
		/// </summary>
		public short Sequence => _sequence;

		/// <summary>
		///   Gets the transient status of the deployment at the time this error occurred.
		/// </summary>
		public TrackerStatus Status => _status;

		/// <summary>
		///   Gets the timestamp of when the error occurred.
		/// </summary>
		public DateTime Timestamp => _timestamp;

		/// <summary>
		///   Gets the overall status of the patch deployment.
		/// </summary>
		public TrackerStatus? PatchStatus => _patchStatus;
	}
}
