using System;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	///   Represents the status for a specific deployment of a specific patch to a particular machine.
	/// </summary>
	public sealed class PatchDeploymentStatus
	{
		/// <summary>
		///   Underlying value for <see cref="DeploymentId" />.
		/// </summary>
		private readonly Guid _deploymentId;

		/// <summary>
		///   Underlying value for <see cref="MachineId" />.
		/// </summary>
		private readonly int _machineId;

		/// <summary>
		///   Underlying value for <see cref="NativeCode" />.
		/// </summary>
		private readonly int? _nativeCode;

		/// <summary>
		///   Underlying value for <see cref="OverallState" />.
		/// </summary>
		private readonly OverallTrackerState _overallState;

		/// <summary>
		///   Underlying value for <see cref="PatchId" />.
		/// </summary>
		private readonly long _patchId;

		/// <summary>
		///   Underlying value for <see cref="Sequence" />.
		/// </summary>
		private readonly short _sequence;

		/// <summary>
		///   Underlying value for <see cref="Status" />.
		/// </summary>
		private readonly TrackerStatus _status;

		/// <summary>
		///   Underlying value for <see cref="Timestamp" />.
		/// </summary>
		private readonly DateTime _timestamp;

		/// <summary>
		///   Initializes a new instance of the <see cref="PatchDeploymentStatus" /> class.
		/// </summary>
		/// <param name="deploymentId">
		///   The globally unique identifier for the deployment globally.
		/// </param>
		/// <param name="machineId">The ID of the machine that is to receive the deployment.</param>
		/// <param name="nativeCode">
		///   The patch management system error code.
		/// </param>
		/// <param name="overallState">The overall state of the task.</param>
		/// <param name="patchId">The ID of the patch being deployed.</param>
		/// <param name="sequence">
		///   The step in the process at which this failure occurred.
		/// </param>
		/// <param name="status">
		///   The status of the deployment that caused this notification to occur.
		/// </param>
		/// <param name="timestamp">The timestamp of when the error occurred.</param>
		public PatchDeploymentStatus(Guid deploymentId, int machineId, int? nativeCode,
			OverallTrackerState overallState, long patchId, short sequence, TrackerStatus status,
			DateTime timestamp)
		{
			// No argument is checked; every value is stored as given. The parameter order differs
			// from MachineDeploymentStatus: native code comes before overall state, and status
			// comes after sequence. Positional calls therefore cannot be copied between the two.
			_deploymentId = deploymentId;
			_machineId = machineId;
			// A null native code means the patch management system supplied no error code of its
			// own.
			_nativeCode = nativeCode;
			_overallState = overallState;
			// The patch id is a long, while the machine id is an int.
			_patchId = patchId;
			_sequence = sequence;
			_status = status;
			// The timestamp keeps the caller's DateTimeKind without conversion.
			_timestamp = timestamp;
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
		///   Gets the error code that is native to the patch management system.
		/// </summary>
		public int? NativeCode => _nativeCode;

		/// <summary>
		///   Gets the overall state of the task.
		/// </summary>
		public OverallTrackerState OverallState => _overallState;

		/// <summary>
		///   Gets the ID of the patch being deployed.
		/// </summary>
		public long PatchId => _patchId;

		/// <summary>
		///   Gets the step in the process at which this failure occurred.
		/// </summary>
		public short Sequence => _sequence;

		/// <summary>
		///   Gets the transient status of the deployment at the time this failure occurred.
		/// </summary>
		public TrackerStatus Status => _status;

		/// <summary>
		///   Gets the timestamp of when the failure occurred.
		/// </summary>
		public DateTime Timestamp => _timestamp;
	}
}
