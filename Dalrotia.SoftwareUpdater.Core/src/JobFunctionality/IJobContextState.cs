using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
	/// <summary>
	/// Attributes / interface of a job context state
	/// </summary>
	public interface IJobContextState
	{
		/// <summary>
		/// Occurs when [state changed].
		/// </summary>
		event StateChangedEventHandler StateChanged;

		/// <summary>
		/// Gets or sets the job identifier.
		/// </summary>
		/// <value>
		/// The job identifier.
		/// </value>
		string JobId { set; get; }

		/// <summary>
		/// Changes the state.
		/// </summary>
		/// <param name="jobState">The state.</param>
		void ChangeState(IJobProgress jobState);
	}
}
