using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Agent.Common {

	/// <summary>
	///     Persistent store backing the agent result processing service of an immune system community.
	/// </summary>
	public interface IResultServiceStore {

		/// <summary>
		///     Process the result of an agent and store it into the store for eventual delivery to the console
		///     where it was initiated.
		/// </summary>
		/// <param name="agentId">
		///     The identity of the agent returning results to the console.
		/// </param>
		/// <param name="consoleId">
		///     The identity of the console to which agent diagnostic results are delivered.  
		/// </param>
		/// <param name="result">
		///     The agent result stream to be delivered to the console.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="result"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     The console or agent is not identified with a matching certificate.
		/// </exception>
		Task EnqueueResultAsync(AgentIdentity agentId, ConsoleIdentity consoleId, Stream result,
			CancellationToken cancellationToken);
	}
}
