using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Licensing.Client;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Lea;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
	/// <summary>
	/// Activates the product: activation keys or a trial with the activation server
	/// (<see cref="PropertiesController.ValidationUri"/>), a licence file from manual activation,
	/// or seats of the licence service. The activated licence container is kept in
	/// <see cref="PropertiesController.LicenseContainerPath"/>; its keys count only while its
	/// licence passes validation.
	/// </summary>
	public static class ActivationManager
	{
		public static async Task<IReadOnlyList<ActivationKeyInfo>> ActivateAsync(IReadOnlyCollection<string> activationKeys, CancellationToken cancellationToken)
		{
			Argument.NotNull(activationKeys, nameof(activationKeys));
			STActivationKey[] keys = activationKeys.Select(key => new STActivationKey(key)).ToArray();
			LicenseContainer container = await LicenseClient.ActivateAsync(keys, PropertiesController.ValidationUri, CreateProductSpec(), cancellationToken).ConfigureAwait(false);
			SaveLicenseContainer(container);
			return container.ActivationKeyStateSet.KeyStates.Select(state => new ActivationKeyInfo(state)).ToArray();
		}

		public static async Task<CategorizedLicenseResults> ActivateLeaAsync(CancellationToken cancellationToken)
		{
			using (LeaClient client = SccmLeaClient.Create())
			{
				return await client.ConsumeLicensesAsync(SccmLeaClient.PatchProductGroup, SccmLeaClient.ProductVersion, cancellationToken).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// A file whose licence fails validation is refused with a <see cref="LicensingException"/>
		/// and nothing is kept.
		/// </summary>
		public static void ActivateOffline(string filePath)
		{
			LicenseContainer container = LicenseClient.ActivateOffline(filePath)
				?? throw new LicensingException(ErrorNumber.Capabilities_Generation_Failed, string.Format(CultureInfo.CurrentCulture, Resources.ErrorReadingLicenseFile_1, filePath));
			SaveLicenseContainer(container);
		}

		public static async Task ActivateTrialAsync(CancellationToken cancellationToken)
		{
			SaveLicenseContainer(await LicenseClient.ActivateTrialAsync(PropertiesController.ValidationUri, CreateProductSpec(), cancellationToken).ConfigureAwait(false));
		}

		public static Task ClearSTLicenseAsync()
		{
			File.Delete(PropertiesController.LicenseContainerPath);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Reads the licence afresh; connected, the licences of the licence service are consumed again first, so that
		/// their kept state is current. A refusal of the service is logged and the kept state read.
		/// </summary>
		public static async Task RefreshLicenseAsync(bool runDisconnected, CancellationToken cancellationToken)
		{
			if (!runDisconnected && Licensing.DeduceLicenseMethod() == LicenseMethod.Lea)
			{
				try
				{
					await ActivateLeaAsync(cancellationToken).ConfigureAwait(false);
				}
				catch (LeaException exception)
				{
					Logging.WriteLog(exception);
				}
			}

			Licensing.Refresh();
		}

		public static ProductSpecification CreateProductSpec() =>
			new ProductSpecification(Branded.ProductBrand, Branded.LicenseProductName, PluginInfo.ProductVersion, ProductClass.Patch);

		/// <summary>
		/// The keys of the kept licence container; while its licence fails validation each key
		/// reports Capabilities_Generation_Failed.
		/// </summary>
		public static IReadOnlyList<ActivationKeyInfo> FindActivationKeys()
		{
			LicenseContainer container = LoadLicenseContainer();
			if (container == null)
			{
				return Array.Empty<ActivationKeyInfo>();
			}

			bool isValid;
			try
			{
				isValid = License.Create(container) != null;
			}
			catch (LicensingException ex)
			{
				Logging.WriteLog(ex);
				isValid = false;
			}

			return container.ActivationKeyStateSet.KeyStates
				.Select(state => isValid ? new ActivationKeyInfo(state) : new ActivationKeyInfo(state.ActivationKey, DateTime.MinValue, 0, ErrorNumber.Capabilities_Generation_Failed))
				.ToArray();
		}

		public static (string, Operation) GetLeaNonExpiredLicenseStatus(CategorizedLicenseResults licenseResults)
		{
			Argument.NotNull(licenseResults, nameof(licenseResults));
			return licenseResults.SuccessfulLicenses.Count > 0
				? (string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Resources.Licensed, string.Join(", ", licenseResults.SuccessfulLicenses.Select(license => license.Name))), Operation.ActivateSuccess)
				: (Resources.ProductIsUnlicensed, Operation.ActivateFailedKey);
		}

		/// <summary>
		/// Null when no licence container is kept.
		/// </summary>
		public static LicenseContainer LoadLicenseContainer()
		{
			if (!File.Exists(PropertiesController.LicenseContainerPath))
			{
				return null;
			}

			using (FileStream stream = File.OpenRead(PropertiesController.LicenseContainerPath))
			{
				return LicenseContainerSerializer.Deserialize(stream);
			}
		}

		private static void SaveLicenseContainer(LicenseContainer container)
		{
			Directory.CreateDirectory(PropertiesController.ApplicationDataPath);
			using (FileStream stream = File.Create(PropertiesController.LicenseContainerPath))
			{
				container.Serialize(stream);
			}
		}
	}
}
