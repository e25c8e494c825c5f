using System;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
	/// <summary>
	/// Result event handler
	/// </summary>
	public delegate void ResultEventHandler(object sender, CompletedEventArgs<Object> e);

	/// <summary>
	/// State changed event handler
	/// </summary>
	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

	/// <summary>
	/// Attributes / interface of a job context
	/// </summary>
	public interface IJobContextResult : IJobContextState
	{
		/// <summary>
		/// Occurs when [complete].
		/// </summary>
		event ResultEventHandler Completed;

		/// <summary>
		/// Gets or sets the start executer.
		/// </summary>
		/// <value>
		/// The start executer.
		/// </value>
		Action<string> StartExecuter { set; get; }

		/// <summary>
		/// Completes the job.
		/// </summary>
		/// <param name="jobState">State of the job.</param>
		/// <param name="obj">The result object.</param>
		void Complete(IJobProgress jobState, object obj = null);
	}
}
