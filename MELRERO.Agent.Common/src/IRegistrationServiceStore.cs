using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Agent.Common {
	/// <summary>
	///     Persistent store backing the agent registration service of an immune system community.
	/// </summary>
	public interface IRegistrationServiceStore {

		/// <summary>
		///     The URI for the agent results service.
		/// </summary>
		Uri AgentResultsUri {
			// Only a getter is declared, so callers of this interface can read the results
			// endpoint but cannot change it. The implementing store decides where the value comes
			// from.
			get;
		}

		/// <summary>
		///     The URI for the agent state service.
		/// </summary>
		Uri AgentStateUri {
			// This is read-only through this contract, like the other endpoint properties. Whether
			// the value can change between reads depends on the implementing store.
			get;
		}

		/// <summary>
		///     The URI for the cloud synchronization service.
		/// </summary>
		Uri CloudSynchronizationUri {
			// No setter is declared, so callers cannot redirect cloud synchronization to a
			// different endpoint through this interface.
			get;
		}

		/// <summary>
		///     The URI for the framework metadata service.
		/// </summary>
		Uri FrameworkServiceUri {
			// This is read-only. The framework metadata endpoint is exposed next to the other
			// service endpoints so all of them can come from the same store.
			get;
		}

		/// <summary>
		///     The URI for the secure token service.
		/// </summary>
		Uri SecureTokenServiceUri {
			// This is read-only like the other endpoints. The contract does not say whether the
			// value can be null, so callers should not assume a token service endpoint is always
			// configured.
			get;
		}

		/// <summary>
		///     Associate a console identity with its certificates and a name in the persistent store (create a new
		///     record or update an existing one.
		///     An update is conditioned upon matching the console's machine identity (a hash).
		/// </summary>
		/// <param name="consoleId">
		///     The ID of the console.
		/// </param>
		/// <param name="certificateChain">
		///     The certificate chain and key to sign synchronization results from this console to the management
		///     service.
		/// </param>
		/// <param name="resultQuota">
		///     Maximum buffer size for results from agent, in bytes.
		/// </param>
		/// <param name="friendlyName">
		///     Optional friendly name of the console.
		/// </param>
		/// <param name="version">
		///     Version of the console.
		/// </param>
		/// <param name="machineDigest">
		///     A unique collection of machine identifiers computed into a single hash value.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="OperationFailedException">
		///     The console and its certificate chain were previously stored but something changed in
		///     the meantime.  This can indicate a compromise.  The operation will be disallowed to
		///     prevent elevation of service.
		/// </exception>
		Task StoreConsoleAsync(CompanyConsoleIdentity consoleId,
			X509Certificate2Collection certificateChain, long resultQuota, string friendlyName, Version version,
			byte[] machineDigest, CancellationToken cancellationToken);

		/// <summary>
		///     Deletes a console from persistent storage.  This means that the console will be orphaned if it is still
		///     running agent monitoring instances.
		/// </summary>
		/// <param name="consoleId">
		///     Identifies the console.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <remarks>
		///     This operation has no effect if the console or company specified cannot be found.
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c>.
		/// </exception>
		Task DeleteConsoleAsync(CompanyConsoleIdentity consoleId, CancellationToken cancellationToken);

		/// <summary>
		///     Retrieve all the consoles and their identifying information and store credentials.
		/// </summary>
		/// <param name="companyId">
		///     Identifies the company associated with the consoles.
		/// </param>
		/// <param name="maxCount">
		///     The maximum number of consoles to return.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A collection of console identity and metadata.
		/// </returns>
		Task<IReadOnlyList<RegisteredConsole>> FindRegisteredConsolesAsync(Guid companyId, int maxCount,
			CancellationToken cancellationToken);

		/// <summary>
		///     Returns all monitoring policies at this time.
		/// </summary>
		/// <param name="identity">
		///     The identity of the remote console.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		Task<IReadOnlyList<PolicyIdentification>> RetrieveAllPoliciesAsync(IIdentity identity,
			CancellationToken cancellationToken);

		/// <summary>
		///     Look up the policy assigned to the specified agent.
		/// </summary>
		/// <param name="agentId">
		///     Pre-generated agent instance ID if available to be assigned to an agent requesting for registration.
		/// </param>
		/// <param name="machineName">
		///     The machine name associated with the agent.
		/// </param>
		/// <param name="domain">
		///     The domain to which the agent machine belongs.
		/// </param>
		/// <param name="fqdn">
		///     The fully qualified domain name.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="machineName"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     The store did not find a policy assigned to the agent.
		/// </exception>
		/// <exception cref="InconsistentDataException">
		///     Multiple policies are attached to the agent specified.
		/// </exception>
		Task<PolicySelection> RetrieveAssignedPolicyAsync(AgentIdentity agentId, string machineName, string domain,
			string fqdn, CancellationToken cancellationToken);

		/// <summary>
		/// 	Process an agent registration request by looking up the arguments, creating a CSR, and sending back an agent
		/// 	registration response.
		/// </summary>
		/// <param name="agentRegistration">
		///     Retrieve the arguments for an agent request and store the CSR in the request collection.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		Task<AgentRegistration> ProcessAgentRegistrationRequestAsync(AgentRegistrationRequest agentRegistration,
			CancellationToken cancellationToken);

	}
}
