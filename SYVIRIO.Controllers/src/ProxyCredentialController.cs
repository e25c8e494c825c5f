/*
 * Checks whether the manifest URI can be reached with an HTTP HEAD request, either through the
 * process-wide default web proxy with given proxy credentials or with no proxy set on the handler.
 * It also saves, loads and clears the stored proxy credential under the "Proxy" key through
 * CredentialController. The synchronous checks block on their async versions. InitializeProxy and
 * ClearProxy set the global proxy used by later requests.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Net;
using MELRERO.Core.Net.Http;
using MELRERO.Core.Security;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Represents a controller of proxy credentials.
	/// </summary>
	public static class ProxyCredentialController
	{
		#region Public methods

		public static void ClearCredential(string onBehalfOf) => CredentialController.ClearSavedCredential("Proxy", onBehalfOf);

		/// <summary>
		/// Requests go through the default proxy without credentials.
		/// </summary>
		public static void ClearProxy() => ProxyCredentials.InitGlobalProxy(null);

		/// <summary>
		/// Blocks the calling thread until the async check finishes.
		/// </summary>
		public static bool ConnectedToInternet(ProxyCredentials proxyCredentials) => ConnectedToInternetAsync(PropertiesController.ManifestUri, proxyCredentials).GetAwaiter().GetResult();

		public static bool ConnectedToInternetWithoutProxy() => ConnectedToInternetWithoutProxyAsync(PropertiesController.ManifestUri).GetAwaiter().GetResult();

		/// <summary>
		/// Requests go through the default proxy with the saved proxy credential, if there is one.
		/// </summary>
		public static void InitializeProxy() => ProxyCredentials.InitGlobalProxy(TryLoadCredential(out Credential credential) ? new ProxyCredentials(credential) : ProxyCredentials.Empty);

		/// <summary>
		/// Temporarily changes the shared default proxy's credentials and always restores them in
		/// finally, so other requests are not left with these credentials.
		/// </summary>
		public static async Task<bool> ConnectedToInternetAsync(Uri uri, ProxyCredentials proxyCredentials)
		{
			Argument.NotNull(proxyCredentials, nameof(proxyCredentials));

			var proxy = WebRequest.DefaultWebProxy;
			var originalCredentials = proxy.Credentials;
			try
			{
				// Empty credentials fall back to the default network credentials of the running
				// account.
				proxy.Credentials = proxyCredentials.IsEmpty() ? CredentialCache.DefaultNetworkCredentials : proxyCredentials.ToCrackedCredentials();

				if (await IsHttpConnectionAvailableAsync(uri, proxy).ConfigureAwait(false))
					return true;

				// The second try, with ToUncrackedCredentials, happens only when real credentials
				// were given and the first try failed.
				if (!proxyCredentials.IsEmpty())
				{
					proxy.Credentials = proxyCredentials.ToUncrackedCredentials();

					return await IsHttpConnectionAvailableAsync(uri, proxy).ConfigureAwait(false);
				}

				return false;
			}
			catch (HttpRequestException exception)
			{
				Logging.WriteLog(exception);
				return false;
			}
			finally
			{
				proxy.Credentials = originalCredentials;
			}
		}

		public static async Task<bool> ConnectedToInternetWithoutProxyAsync(Uri uri)
		{
			var isConnected = false;
			try
			{
				// Passing null leaves the handler's Proxy and PreAuthenticate untouched.
				isConnected = await IsHttpConnectionAvailableAsync(uri, null).ConfigureAwait(false);
			}
			catch (HttpRequestException exception)
			{
				Logging.WriteLog(exception);
			}
			return isConnected;
		}

		/// <summary>
		/// A null credential clears the saved entry for the current user, since onBehalfOf is null.
		/// </summary>
		public static void Save(Credential credential)
		{
			if (credential != null)
				SaveCredential(credential);
			else
				ClearCredential(null);
		}

		[System.Security.SecurityCritical]
		public static void SaveCredential(string onBehalfOf, Credential credential) => CredentialController.SaveCredential("Proxy", onBehalfOf, credential);

		public static bool TryLoadCredential(out Credential credential) => TryLoadCredential(null, out credential);

		public static bool TryLoadCredential(string onBehalfOf, out Credential credential) => CredentialController.TryLoadCredential("Proxy", onBehalfOf, out credential);

		#endregion

		#region Private methods

		/// <summary>
		/// Returns true only for a success status code. A failed send returns false, and the
		/// handler is disposed by its own using because the client does not own it.
		/// </summary>
		private static async Task<bool> IsHttpConnectionAvailableAsync(Uri location, IWebProxy proxy)
		{
			using (var handler = new HttpClientHandler())
			using (var client = new HttpClient(handler, false))
			{
				handler.CheckCertificateRevocationList = true;
				if (proxy != null)
				{
					handler.PreAuthenticate = true;
					handler.Proxy = proxy;
				}

				client.AddUserAgent();

				using (var headMessage = new HttpRequestMessage()
				{
					Method = HttpMethod.Head,
					RequestUri = location
				})
				{
					try
					{
						using (var requestResult = await client.SendAsync(headMessage).ConfigureAwait(false))
							return requestResult.IsSuccessStatusCode;
					}
					catch (HttpRequestException)
					{
						return false;
					}
				}
			}
		}

		[System.Security.SecurityCritical]
		private static void SaveCredential(Credential credential) => SaveCredential(null, credential);

		#endregion
	}
}
