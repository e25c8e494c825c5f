using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Agent.Common {
	/// <summary>
	///     Persistent store backing the agent support service of an immune system community.
	/// </summary>
	/// <remarks>
	/// <para>
	///	The agent support service performs two main functions:  (1) Reconcile with console agent metadata and certificates.
	/// </para><para>
	/// 	(2) Accept certificate requests from agents and deliver certificates.
	/// </para>
	/// </remarks>
	public interface ISupportServiceStore {

		/// <summary>
		///     Reconcile the state of an agent's settings and configured policy with data reported by a console. 
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console seeking reconciliation.  The console MUST have a valid certificate and remote
		///     identity.
		/// </param>
		/// <param name="agentState">
		///     The identity, agent settings, schedule boundary, and development mode flag of the agent.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     Changes in the state of the agent, its settings and policy, if any, to be applied locally
		///     to bring the agent in a state consistent with the store.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="agentState"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     No matching console or agent were found matching the identities of request.
		/// </exception>
		Task<AgentConfiguration> ReconcileAsync(ConsoleIdentity consoleId, AgentState agentState,
			CancellationToken cancellationToken);

		/// <summary>
		///     Issue an agent certificate based on a PKCS-10 request from an agent, signed by a console's certificate.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console seeking reconciliation.  The console MUST have a valid certificate and remote
		///     identity.
		/// </param>
		/// <param name="agentRequest">
		///     The request from the agent from which to issue an identifying certificate.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     Certificates, if any, for an agent in this community identified by:  (1) Certificate instance
		///     identifiers in the store that have not yet been confirmed on-the-wire from the console, (2) the
		///     latest valid, unexpired certificates for the agent.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="agentRequest"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     No matching console or agent were found matching the identities of request.
		/// </exception>
		Task<X509Certificate2> IssueAgentCertificateAsync(ConsoleIdentity consoleId,
			AgentCertificationRequest agentRequest, CancellationToken cancellationToken);

		/// <summary>
		///     Retrieve the latest console certificate, reissuing it if it is out of date.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console seeking reconciliation.  The console MUST have a valid certificate and remote
		///     identity.
		/// </param>
		/// <param name="currentCertificateThumbprint">
		///     The thumbprint of the existing certificate, if any, owned by the console.  If <c>null</c>, then
		///     a new certificate is issued.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     An updated, valid certificate for the console to sign synchronization request.  This store does
		///     this by updating its own copy with the most recent valid certificate.  If the current certificate
		///     is still valid and more recent than the store, then <c>null</c> is returned to the caller since
		///     there is no need for a new certificate.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     No matching console or agent were found matching the identities of request.
		/// </exception>
		Task<X509Certificate2> GetLatestConsoleCertificateAsync(ConsoleIdentity consoleId,
			byte[] currentCertificateThumbprint, CancellationToken cancellationToken);

		/// <summary>
		///     Store a PKCS 10 certificate request on behalf of an agent.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console seeking reconciliation.  The console MUST have a valid certificate and remote
		///     identity.
		/// </param>
		/// <param name="certRequest">
		///     A certificate request instance containing a PKCS 10 request generated by an agent asking for an identifying
		///     certificate.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A task representing the asynchronous operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="certRequest"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     No matching console or agent were found matching the identities of request.
		/// </exception>
		/// <exception cref="ObjectDuplicationException">
		///     The certificate request duplicates an existing request.  This can happen when an agent sends
		///     the same request multiple times because if fails to get an immediate ACK on-the-wire.  Agent will
		///     send requests multiple times until a successful ACK signals the console got the request.
		/// </exception>
		Task StoreAgentCertificateRequestAsync(ConsoleIdentity consoleId,
			AgentCertificationRequest certRequest, CancellationToken cancellationToken);

		/// <summary>
		///     Store a certificate update record indicating that a particular update was transmitted to an agent and
		///     awaiting an ACK from the agent.  This can also be thought of as a two-step commit operation where the
		///     certificate gets delivered and acknowledged later.
		/// </summary>
		/// <param name="consoleId">
		///     The identity of the console seeking reconciliation.  The console MUST have a valid certificate and remote
		///     identity.
		/// </param>
		/// <param name="cert">
		///     The certificate that was generated, signed by the CA, and transmitted to an agent.
		/// </param>
		/// <param name="certificateUpdateId">
		///     A unique identifier representing the certificate update event.
		/// </param>
		/// <param name="cancellationToken">
		///     Used to cancel this operation before its completion
		/// </param>
		/// <returns>
		///     A task representing the asynchronous operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     <paramref name="consoleId"/> is <c>null</c> or <paramref name="cert"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ObjectNotFoundException">
		///     The agent was not found in the store or an existing certificate update is not found for the
		///     update identifier specified.
		/// </exception>
		Task StoreAgentCertificateUpdateAsync(ConsoleIdentity consoleId,
			AgentCertificationUpdate cert, Guid certificateUpdateId, CancellationToken cancellationToken);
	}
}
