using System;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Net;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Sets the process-wide proxy credentials from the settings and the saved proxy credential,
	/// and finds out how an address can be reached.
	/// </summary>
	public static class ProxyConfiguration
	{
		public static void Configure(SettingsData settingsData) => Configure(settingsData, null);

		/// <summary>
		/// With the proxy off, or no credential saved, requests go out without proxy credentials.
		/// </summary>
		public static void Configure(SettingsData settingsData, string onBehalfOfSid)
		{
			Argument.NotNull(settingsData, nameof(settingsData));
			Credential credential = null;
			if (settingsData.UseProxy)
			{
				ProxyCredentialController.TryLoadCredential(onBehalfOfSid, out credential);
			}

			ProxyCredentials.InitGlobalProxy(credential == null ? null : new ProxyCredentials(credential));
		}

		/// <summary>
		/// NotNeeded when the address answers directly; else the saved proxy credential is tried
		/// and kept for the process when it gets through. No saved credential gives
		/// MissingUsernameOrPassword, one that does not get through Unconfigured.
		/// </summary>
		public static async Task<ProxyConfigurationStatus> ConfigureAsync(Uri uri)
		{
			if (await ProxyCredentialController.ConnectedToInternetWithoutProxyAsync(uri).ConfigureAwait(false))
			{
				return ProxyConfigurationStatus.NotNeeded;
			}

			if (!ProxyCredentialController.TryLoadCredential(out Credential credential))
			{
				return ProxyConfigurationStatus.MissingUsernameOrPassword;
			}

			var proxyCredentials = new ProxyCredentials(credential);
			if (!await ProxyCredentialController.ConnectedToInternetAsync(uri, proxyCredentials).ConfigureAwait(false))
			{
				return ProxyConfigurationStatus.Unconfigured;
			}

			ProxyCredentials.InitGlobalProxy(proxyCredentials);
			return ProxyConfigurationStatus.ConfiguredWithCredentials;
		}

		public static bool IsValidState(this ProxyConfigurationStatus status) =>
			status == ProxyConfigurationStatus.NotNeeded
			|| status == ProxyConfigurationStatus.ConfiguredWithCredentials
			|| status == ProxyConfigurationStatus.ConfiguredWithoutCredentials;
	}
}
