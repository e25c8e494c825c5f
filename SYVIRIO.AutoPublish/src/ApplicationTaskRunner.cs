/*
 * Runs one publishing pass from parsed arguments and stored settings. Setup checks Intune
 * settings, refreshes the Graph commands and connects to Azure when importing into Intune, and
 * records the SCCM server when importing into SCCM. It then checks the license and catalog
 * version, syncs the manifest cache and parses the applications. Work then either imports the
 * applications marked for import or updates every parsed application, through an
 * ApplicationController built from the server name and Azure connection that setup stored. The
 * listed exception types are logged and turned into ReturnCode values, and the work path relies on
 * setup having run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ConfigurationManagement.ManagementProvider;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.WQL;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.AutoPublish
{
	internal sealed class ApplicationTaskRunner
	{
		internal ApplicationTaskRunner(PublisherArguments arguments, SettingsData settingsData)
		{
			_arguments = arguments;
			_settingsData = settingsData;
		}

		/// <summary>
		/// Returns at the first failing check, so the license, catalog, download and parse steps
		/// run only once any requested Intune connection exists.
		/// </summary>
		internal async Task<ReturnCode> PerformSetupAsync(AlertsController alertsController)
		{
			if (_arguments.ImportIntoIntune)
			{
				if (!_settingsData.IntuneIsConfigured)
				{
					Logging.WriteLog(Resources.IntuneMustBeConfigured);
					return ReturnCode.MissingConfigurationData;
				}

				// A null command set means the update could not be obtained, and no Azure
				// connection is attempted.
				var commands = await GraphCommandsUpdater.UpdateCommandsAsync(_settingsData.RunDisconnected).ConfigureAwait(false);
				if (commands is null)
				{
					return ReturnCode.UpdateFailure;
				}

				try
				{
					_azureConnection = AzureConnection.Connect(_settingsData.IntuneApplicationId, _settingsData.IntuneSecret, _settingsData.IntuneTenantDomain, commands);
				}
				catch (AzureConnectionException e)
				{
					Logging.WriteExceptionAndInnerExceptions(e);
					return ReturnCode.MissingConfigurationData;
				}
			}

			if (_arguments.ImportIntoSccm)
			{
				_serverName = _arguments.SccmServer;
			}

			if (!PublisherUtilities.CheckLicense())
			{
				return ReturnCode.LicenseFailure;
			}

			// Checked both before syncing and again after parsing, so a catalog that is found
			// outdated after the refresh also ends the run without Success.
			if (PropertiesController.IsApplicationContentDeprecatedV2)
			{
				Logging.WriteLog(Resources.DeprecatedApplicationsCatalog_1, Branded.ShortProductName);
				return ReturnCode.CatalogVersionIsOutdated;
			}

			await ManifestDownloader.SynchronizeCacheToLatestManifestAsync(_settingsData, alertsController, new Progress<CatalogProgress>(progress => Logging.WriteLog(progress.Message)), System.Threading.CancellationToken.None).ConfigureAwait(false);
			await ApplicationParser.ParseApplicationsAsync(_settingsData, System.Threading.CancellationToken.None).ConfigureAwait(false);

			return PropertiesController.IsApplicationContentDeprecatedV2
				       ? ReturnCode.CatalogVersionIsOutdated
				       : ReturnCode.Success;
		}

		/// <summary>
		/// Import wins when both switches are set, and InvalidSwitch is returned when neither is
		/// set.
		/// </summary>
		internal async Task<ReturnCode> PerformWorkAsync()
		{
			if (_arguments.ImportApplications)
			{
				return await ImportApplicationsAsync().ConfigureAwait(false);
			}

			return _arguments.UpdateApplications
				       ? await UpdateApplicationsAsync().ConfigureAwait(false)
				       : ReturnCode.InvalidSwitch;
		}

		private async Task<ReturnCode> ImportApplicationsAsync()
		{
			// Only applications with ShouldImport status are passed on, and an empty selection
			// returns before any controller is created.
			var applications = ApplicationParser.Applications.Where(app => app.Status == ImportStatus.ShouldImport).ToArray();

			if (applications.IsEmpty())
			{
				return ReturnCode.NoApplicationToImport;
			}

			// Either argument may still be null when its target was not requested during setup.
			using (var applicationController = new ApplicationController(_serverName, _azureConnection))
			{
				try
				{
					return await applicationController.ImportApplicationsAsync(applications, _arguments.AssignmentOption, _arguments.AssignmentGroup, _settingsData.RunDisconnected, System.Threading.CancellationToken.None).ConfigureAwait(false);
				}
				catch (Exception e) when (e is DatabaseFrameworkException or DataException { } or VersionException or UserPrincipalException or ArgumentException)
				{
					Logging.WriteExceptionAndInnerExceptions(e);
					return ReturnCode.DatabaseFailure;
				}
				catch (ConfigurationOptionsException exception)
				{
					Logging.WriteLog(exception);
					return ReturnCode.ApplicationWarningFailure;
				}
				catch (Exception e) when (e is SmsException or WqlQueryException)
				{
					Logging.WriteLog(e);
					return ReturnCode.ApplicationCriticalFailure;
				}
				catch (AzureConnectionException exception)
				{
					Logging.WriteExceptionAndInnerExceptions(exception);
					return ReturnCode.MissingConfigurationData;
				}
			}
		}

		private async Task<ReturnCode> UpdateApplicationsAsync()
		{
			// Unlike import, the full parsed list is passed, whatever each application's status.
			using (var applicationController = new ApplicationController(_serverName, _azureConnection))
			{
				try
				{
					await applicationController.UpdateApplicationsAsync(ApplicationParser.Applications, _settingsData.RunDisconnected, System.Threading.CancellationToken.None).ConfigureAwait(false);
				}
				catch (Exception e) when (e is DatabaseFrameworkException or DataException { } or VersionException or UserPrincipalException or ArgumentException)
				{
					Logging.WriteExceptionAndInnerExceptions(e);
					return ReturnCode.DatabaseFailure;
				}
				catch (ConfigurationOptionsException exception)
				{
					Logging.WriteLog(exception);
					return ReturnCode.ApplicationWarningFailure;
				}
				catch (Exception e) when (e is SmsException or WqlQueryException)
				{
					Logging.WriteLog(e);
					return ReturnCode.ApplicationCriticalFailure;
				}
				catch (AzureConnectionException exception)
				{
					Logging.WriteExceptionAndInnerExceptions(exception);
					return ReturnCode.MissingConfigurationData;
				}
			}

			return ReturnCode.Success;
		}

		private readonly PublisherArguments _arguments;
		private readonly SettingsData       _settingsData;

		/// <summary>
		/// Set only by PerformSetupAsync, and only for the targets the arguments selected,
		/// otherwise left null.
		/// </summary>
		private AzureConnection _azureConnection;
		private string          _serverName;
	}
}
