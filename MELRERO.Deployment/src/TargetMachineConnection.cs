using System;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Deployment
{
	/// <summary>
	///   Represents an open connection to a <see cref="TargetMachine" />.
	/// </summary>
	public sealed class TargetMachineConnection : IDisposable
	{
		/// <summary>
		///   Object returned by <see cref="TargetMachine.Connect" />.
		/// </summary>
		private readonly IDisposable _connectionState;

		/// <summary>
		///   The target machine.
		/// </summary>
		private readonly TargetMachine _targetMachine;

		/// <summary>
		///   Gets the target machine used to open this connection.
		/// </summary>
		public TargetMachine TargetMachine => _targetMachine;

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineConnection" /> class.
		/// </summary>
		/// <param name="targetMachine">The target machine.</param>
		internal TargetMachineConnection(TargetMachine targetMachine)
		{
			Argument.NotNull(targetMachine, nameof(targetMachine));

			// A machine that already reports open is refused. The check reads IsOpen, which only
			// the derived machine sets.
			if (targetMachine.IsOpen)
				throw new TargetMachineException(Properties.Resources.TargetMachineAlreadyOpened);

			_targetMachine = targetMachine;
			// Connect runs only after the guard has passed. If it throws, no connection object
			// exists, so there is nothing to dispose.
			_connectionState = _targetMachine.Connect();

			Trace.Out().Verbose("Machine '{0}' opened.", targetMachine.DisplayName);
		}

		/// <summary>
		///   Disconnects from the target machine.
		/// </summary>
		public void Dispose()
		{
			if (_targetMachine.IsOpen)
			{
				_targetMachine.Disconnect(_connectionState);
				Trace.Out().Verbose("Machine '{0}' closed.", _targetMachine.DisplayName);
			}

			// The state returned by Connect is disposed even when the machine no longer reports
			// open. A null state is tolerated.
			_connectionState?.Dispose();
		}
	}
}
