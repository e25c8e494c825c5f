using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace MELRERO.Agent.Common {

	/// <summary>
	///     Persistent store backing the management service of an immune system community.
	/// </summary>
	public interface IManagementServiceStore {

		/// <summary>
		///     Remove a registration request from the store and return the request.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console initiating the request.
		/// </param>
		/// <param name="acknowledgedRequests">
		///     A collection of acknowledge registration requests to be removed from the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A collection of registration requests.  Each item in the collection identifies a particular request.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="acknowledgedRequests"/> is <c>null</c>.
		/// </exception>
		Task<IReadOnlyList<AgentRegistrationRequest>> ProcessAgentRegistrationRequestsAsync(ConsoleIdentity consoleId,
			IEnumerable<Guid> acknowledgedRequests, CancellationToken cancellationToken);

		/// <summary>
		///     Remove agent attachemnt updates that are acknowledged on-the-wire.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="acknowledgedAttachments">
		///     A sequence of attachments that are acknowledged and removed from storage.
		/// </param>
		/// <param name="maxCount">
		///     The maximum number of requests to return and remove from the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A collection of registration agent update requests.
		/// </returns>
		///  <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="acknowledgedAttachments"/> is <c>null</c>.
		/// </exception>
		Task<IReadOnlyList<AgentAttachment>> ProcessAgentRequestAttachmentsAsync(ConsoleIdentity consoleId,
			IEnumerable<Guid> acknowledgedAttachments, int maxCount, CancellationToken cancellationToken);

		/// <summary>
		///     Retrieve execution results from multiple agents, store them in a buffer, and return the results.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="resultIds">
		///     Unique identifiers of the results returned to ack operations.
		/// </param>
		/// <param name="maxCount">
		///     The maximum number of requests to return and remove from the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A <see cref="AgentResultSet"/> containing the results returned from the request and this operation.
		/// </returns>
		///  <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="resultIds"/> is <c>null</c>.
		/// </exception>
		Task<AgentResultSet> ProcessAgentResultsAsync(ConsoleIdentity consoleId, IEnumerable<Guid> resultIds,
			int maxCount, CancellationToken cancellationToken);

		/// <summary>
		///     Remove policy synchronization records that have been synchronized with consoles from the store.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="policyIds">
		///     A collection of identifiers of policies that are synchronized.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="policyIds"/> is <c>null</c>.
		/// </exception>
		Task SynchronizePoliciesByIdAsync(ConsoleIdentity consoleId, IEnumerable<Guid> policyIds,
			CancellationToken cancellationToken);

		/// <summary>
		///     Retrieve and remove records of changes that affect a particular console's synchronization.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="maxCount">
		///     The maximum number of updates to return and remove from the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     Updates to the synchronized settings of the agents, their reconciliation policies, certificates,
		///     background execution policies, and package executions.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c>.
		/// </exception>
		Task<IReadOnlyList<AgentState>> DequeueAgentStateAsync(ConsoleIdentity consoleId, int maxCount,
			CancellationToken cancellationToken);

		/// <summary>
		///     Store changes from a console to the synchronization data.
		/// </summary>
		/// <param name="update">
		///     Console synchronization updates.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="update"/> is <c>null</c>.
		/// </exception>
		Task SynchronizeConsoleAsync(ConsoleUpdate update, CancellationToken cancellationToken);

		/// <summary>
		///     Store changes in agent state to the synchronization data.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="agents">
		///     A collection of modified agent configurations to be changed in the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="agents"/> is <c>null</c>.
		/// </exception>
		Task StoreAgentUpdatesAsync(ConsoleIdentity consoleId, IEnumerable<AgentConfiguration> agents,
			CancellationToken cancellationToken);

		/// <summary>
		///     Store changes in policy assignment to console synchronization data.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console.
		/// </param>
		/// <param name="policyBatch">
		///     A collection of modified agent configurations to be changed in the store.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="policyBatch"/> is <c>null</c>.
		/// </exception>
		Task StorePoliciesAsync(ConsoleIdentity consoleId, IEnumerable<PolicyPerConsole> policyBatch,
			CancellationToken cancellationToken);
	}
}
