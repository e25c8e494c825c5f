using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ILS.Common.DataModels;
using MILATEC.Client.Api;
using MILATEC.Client.Api.DataModels;
using MILATEC.Client.Api.NodeLock;
using MILATEC.Server.Api;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// A base class for implementing licensing based on LEA.
	/// </summary>
	public class StorageOnlyLeaClient : IDisposable
	{
		readonly LEAClientApi _clientApi;
		readonly Func<DateTime, DateTime> _findEffectiveExpirationDate;
		readonly LicenseServerApi _serverApi;

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageOnlyLeaClient" /> class using default (production) server settings.
		/// This is a server-less implementation that can be used to read/write local storage only.
		/// </summary>
		/// <param name="machineSignature">The machine signature.</param>
		/// <param name="storageStrategyProxy">The storage strategy interface.</param>
		/// <param name="findEffectiveExpirationDate">A method that determines the effective expiration date.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="machineSignature"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="storageStrategyProxy"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="findEffectiveExpirationDate"/> is <see langword="null" />.</para>
		/// </exception>
		/// <exception cref="ArgumentException"><paramref name="machineSignature"/> is <see cref="string.Empty"/>, contains only whitespace characters, or contains one or more invalid characters.</exception>
		public StorageOnlyLeaClient(
			string machineSignature,
			ILeaStorageStrategy storageStrategyProxy,
			Func<DateTime, DateTime> findEffectiveExpirationDate)
		{
			Argument.NotNullOrEmpty(machineSignature, nameof(machineSignature));
			Argument.NotNull(storageStrategyProxy, nameof(storageStrategyProxy));
			Argument.NotNull(findEffectiveExpirationDate, nameof (findEffectiveExpirationDate));

			// One logger instance is shared by the server API and the client API, so both write
			// through the same trace source.
			var logger = new Logger();
			_serverApi = new LicenseServerApi(logger);
			// Only the caller's signature goes into the machine identity; the other two identity
			// slots get EmptySignature. A null credential means any credential read fails with
			// InvalidCredentials.
			_clientApi = new LEAClientApi(
				_serverApi,
				new LeaStorageStrategy(storageStrategyProxy),
				new MachineIdentity(new EmptySignature(), new EmptySignature(), new MachineSignature(machineSignature)),
				logger,
				new SecureCredentials(null),
				new Verification()
			);

			_findEffectiveExpirationDate = findEffectiveExpirationDate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageOnlyLeaClient" /> class using environment specific server settings.
		/// This is a server-less implementation that can be used to read/write local storage only.
		/// </summary>
		/// <param name="ilsUri">The URI for the ILS.</param>
		/// <param name="machineSignature">The machine signature.</param>
		/// <param name="leaCredential">The credential for accessing LEA.</param>
		/// <param name="storageStrategyProxy">The storage strategy interface.</param>
		/// <param name="findEffectiveExpirationDate">A method that determines the effective expiration date.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="ilsUri"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="machineSignature"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="leaCredential"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="storageStrategyProxy"/> is <see langword="null" />.</para>
		/// <para>-or-</para>
		/// <para><paramref name="findEffectiveExpirationDate"/> is <see langword="null" />.</para>
		/// </exception>
		/// <exception cref="ArgumentException"><paramref name="machineSignature"/> is <see cref="String.Empty"/>, contains only whitespace characters, or contains one or more invalid characters.</exception>
		protected StorageOnlyLeaClient(
			Uri ilsUri,
			string machineSignature,
			Credential leaCredential,
			ILeaStorageStrategy storageStrategyProxy,
			Func<DateTime, DateTime> findEffectiveExpirationDate)
		{
			Argument.NotNull(ilsUri, nameof(ilsUri));
			Argument.NotNullOrEmpty(machineSignature, nameof(machineSignature));
			Argument.NotNull(leaCredential, nameof(leaCredential));
			Argument.NotNull(storageStrategyProxy, nameof(storageStrategyProxy));
			Argument.NotNull(findEffectiveExpirationDate, nameof (findEffectiveExpirationDate));

			var logger = new Logger();
			_serverApi = new LicenseServerApi(logger);
			_clientApi = new LEAClientApi(
				_serverApi,
				new LeaStorageStrategy(storageStrategyProxy),
				new MachineIdentity(new EmptySignature(), new EmptySignature(), new MachineSignature(machineSignature)),
				logger,
				new SecureCredentials(leaCredential),
				new Verification()
			);

			// Only this constructor overrides the endpoint; the public constructor keeps the
			// client's default URI.
			_clientApi.UseCustomUri(ilsUri);
			_findEffectiveExpirationDate = findEffectiveExpirationDate;
		}

		/// <summary>
		/// Gets the LEA client API.
		/// </summary>
		/// <value>
		/// The LEA client API.
		/// </value>
		protected LEAClientApi ClientApi => _clientApi;

		/// <summary>
		/// Loads local consumed licenses.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A task representing the asynchronous operation.</returns>
		/// <exception cref="LeaException">
		/// Unable to load consumed licenses from storage.
		/// <para>-or-</para>
		/// <para>Storage already disposed.</para>
		/// </exception>
		public async Task<CategorizedLicenseResults> LoadLocalConsumedAsync(
			CancellationToken cancellationToken)
		{
			var response = await _clientApi.GetStoredLicensesAsync(cancellationToken).ConfigureAwait(false);

			switch (response.StatusCode)
			{
				// An empty store is not an error: it yields an empty result instead of throwing.
				case LEAStatusCode.NoContent:
				{
					Trace.Out().Information("No LEA licenses found locally.");
					return new CategorizedLicenseResults(Array.Empty<ConsumedLicense>());
				}
			}

			// Every status other than Ok or NoContent becomes OtherError. The original status and
			// message survive only in the trace.
			if (response.StatusCode != LEAStatusCode.Ok)
				{
					Trace.Out().Error("LEA unable to find consumed licenses on disk due to unknown error {0}: {1}.", response.StatusCode, response.ErrorMessage);
					throw new LeaException(ServerLicenseStatus.OtherError);
				}

				Trace.Out().Information("LEA able to successfully load consumed licenses from disk.");
				return new CategorizedLicenseResults(ConsumedLicense.CreateLicenses(response.Licenses, _findEffectiveExpirationDate));
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Creates the entitlements.
		/// </summary>
		/// <param name="entitlements">The entitlements.</param>
		/// <returns>An array of entitlements.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="entitlements" /> is <see langword="null" />.</exception>
		protected IReadOnlyList<Entitlement> CreateEntitlements(
			IReadOnlyCollection<MILATEC.Client.Api.DataModels.Entitlement> entitlements)
		{
			Argument.NotNull(entitlements, nameof(entitlements));

			// Empty input returns the shared empty array without calling Entitlement.Create.
			if (entitlements.Count == 0)
				return Array.Empty<MELRERO.Licensing.Lea.Entitlement>();

			return entitlements
				.Select(entitlement => Entitlement.Create(entitlement, _findEffectiveExpirationDate))
				.ToArray();
		}

		/// <summary>
		/// Creates the licenses.
		/// </summary>
		/// <param name="licenses">The licenses.</param>
		/// <param name="entitlements">The product's entitlements.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>An array consumed licenses.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="licenses" /> is <see langword="null" />.</para>
		/// </exception>
		protected async Task<IReadOnlyList<ConsumedLicense>> CreateLicensesWithRecoveryAsync(
			IReadOnlyCollection<LicenseResponse> licenses,
			IReadOnlyCollection<Entitlement> entitlements,
			CancellationToken cancellationToken)
		{
			Argument.NotNull(licenses, nameof(licenses));

			if (licenses.Count == 0)
				return Array.Empty<ConsumedLicense>();

			// Licenses are awaited one at a time, so at most one recovery runs at once and the
			// output order matches the input order.
			var consumedLicenses = new List<ConsumedLicense>(licenses.Count);

			foreach (var license in licenses)
			{
				consumedLicenses.Add(await CreateLicenseWithRecoveryAsync(license, cancellationToken).ConfigureAwait(false));
			}

			async Task<ConsumedLicense> CreateLicenseWithRecoveryAsync(LicenseResponse response, CancellationToken ct)
			{
				// The entitlements argument may be null, in which case no end date is overridden.
				// Names match ordinal ignoring case, and the first match wins.
				var matchingEntitlement = entitlements?.FirstOrDefault(e => string.Equals(e.Name, response.License.ProductName, StringComparison.OrdinalIgnoreCase));

				// Only RepairUnsuccessful triggers recovery. Every other status, including
				// failures, goes straight to ConsumedLicense.Create.
				if (response.StatusCode == LEAStatusCode.RepairUnsuccessful)
				{
					// Attempt to recreate the local license file if it was deleted.
					var recoveryResponse = await _clientApi.RecoverStoredLicenseAsync(response.License.ProductName, response.License.ProductVersion, ct).ConfigureAwait(false);
					// Without a matching entitlement, the recovered license keeps whatever end
					// date recovery returned.
					if (matchingEntitlement != null)
					{
						recoveryResponse.License.EndDate = matchingEntitlement.ExpirationDate;
					}

					return ConsumedLicense.Create(recoveryResponse, _findEffectiveExpirationDate);
				}

				return ConsumedLicense.Create(response, _findEffectiveExpirationDate);
			}

			return consumedLicenses;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected virtual void Dispose(
			bool disposing)
		{
			// With disposing false nothing is released, since both fields are managed objects.
			if (!disposing)
				return;

			// The client is disposed before the server API it was constructed with.
			_clientApi.Dispose();
			_serverApi.Dispose();
		}
	}
}
