/*
 * Brings the local catalog cache in line with a remote manifest and reports failure through alerts
 * and progress messages. The settings overload does nothing when settings are null or
 * disconnected, and otherwise calls the Uri overload. The Uri overload creates a downloader and
 * passes it as its own progress sink, so per-file messages from DownloadProgressReporter reach
 * only Report and the log. The private worker runs the synchronizer under a machine-wide named
 * semaphore, records failed file statuses in _hasErrors and returns that flag. The caller's
 * progress receives only the final error notice.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using MELRERO.Core;
using MELRERO.Deployment.Distribution;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Catalog
{
	public sealed class ManifestDownloader : IProgress<CatalogProgress>
	{
		private ManifestDownloader() { }

		/// <summary>
		/// downloads the manifest and syncs the catalogs to begin with.
		/// </summary>
		/// <param name="manifestLocation">catalog Manifest Source Location.</param>
		/// <param name="cacheFolder">Local manifest Destination.</param>
		/// <param name="configurationOptionsPath">configurationOptionsPath</param>
		/// <param name="alertsController">alertsController</param>
		/// <param name="catalogProgress">catalogProgress</param>
		/// <param name="cancellationToken">cancellationToken</param>
		public static async Task SynchronizeCacheToLatestManifestAsync(Uri manifestLocation,
			string cacheFolder,
			string configurationOptionsPath,
			AlertsController alertsController,
			IProgress<CatalogProgress> catalogProgress,
			CancellationToken cancellationToken)
		{
			Argument.NotNull(manifestLocation, nameof(manifestLocation));
			Argument.NotNullOrEmpty(cacheFolder, nameof(cacheFolder));

			var md = new ManifestDownloader();
			// A true result means at least one file reported a non-successful status; the sync
			// itself finished without throwing.
			if (await md.SynchronizeCacheToLatestManifestAsync(manifestLocation, cacheFolder, md).ConfigureAwait(false))
			{
				if (alertsController != null)
				{
					await alertsController.TriggerAlertAsync(AlertId.CatalogUpdateFailure, cancellationToken).ConfigureAwait(false);
				}

				// The third flag here reflects whether the configuration options file exists,
				// while the exception path below passes true.
				catalogProgress?.Report(new CatalogProgress(Resources.ErrorDownloadingCatalogs, true, System.IO.File.Exists(configurationOptionsPath)));
			}
		}

		/// <summary>
		/// Synchronizes the catalog cache to latest manifest as an asynchronous operation.
		/// </summary>
		/// <param name="settingsData">The settings data.</param>
		/// <param name="alertsController">alertsController</param>
		/// <param name="catalogProgress">The catalog progress.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task SynchronizeCacheToLatestManifestAsync(SettingsData settingsData,
			AlertsController alertsController,
			IProgress<CatalogProgress> catalogProgress,
			CancellationToken cancellationToken)
		{
			if (settingsData == null || settingsData.RunDisconnected)
			{
				return;
			}

			try
			{
				catalogProgress?.Report(new CatalogProgress(Resources.CheckingForNewerCatalogs, false, false));

				await SynchronizeCacheToLatestManifestAsync(
					settingsData.ManifestUri,
					settingsData.DataFilesLocation,
					settingsData.ConfigurationOptionsPath,
					alertsController,
					catalogProgress,
					cancellationToken).ConfigureAwait(false);
			}
			catch (UpdatesCatalogException ex)
			{
				// Only UpdatesCatalogException is handled; the worker wraps every non-critical
				// failure in that type, so critical exceptions still reach the caller.
				Logging.WriteLog(Resources.ErrorDownloadingCatalogs, ex.Message);
				Logging.WriteLog(ex);
				if (alertsController != null)
				{
					await alertsController.TriggerAlertAsync(AlertId.CatalogUpdateFailure, cancellationToken).ConfigureAwait(false);
				}

				catalogProgress?.Report(new CatalogProgress(Resources.ErrorDownloadingCatalogs, true, true));
			}
		}

		/// <summary>
		/// Provides a mechanism for receiving progress updates.
		/// </summary>
		/// <param name="value">The value.</param>
		public void Report(CatalogProgress value)
		{
			Argument.NotNull(value, nameof(value));
			// Messages are logged only when flagged for logging and not blank; the empty message
			// produced for an unmatched progress type is dropped here.
			if (value.WriteLog && !string.IsNullOrWhiteSpace(value.Message))
			{
				Logging.WriteLog(value.Message);
			}
		}

		/// <summary>
		/// Reset at the start of each sync and set by the progress callback; it is the worker's
		/// return value.
		/// </summary>
		private bool _hasErrors;

		private void DownloadProgressReporter(MELRERO.Deployment.Distribution.DownloadProgress report, IProgress<CatalogProgress> catalogProgress)
		{
			var msg = string.Empty;
			// Successful reports map their progress type to a formatted message naming the file;
			// other progress types leave msg empty.
			if (report.Status == MELRERO.Engines.Catalog.FileDownloadStatusType.Successful)
			{
				switch (report.ProgressType)
				{
					case DownloadProgressType.ChunkDownloadCompleted:
						msg = string.Format(CultureInfo.CurrentCulture, Resources.FileDownloadComplete_1, report.STFileName);
						break;

					case DownloadProgressType.ChunkDownloadStarting:
						msg = string.Format(CultureInfo.CurrentCulture, Resources.FileDownloadStarting_1, report.STFileName);
						break;
					case DownloadProgressType.FileAllCompleted:
						msg = string.Format(CultureInfo.CurrentCulture, Resources.OperationComplete_1, report.STFileName);
						break;
					case DownloadProgressType.FileDeleteCompleted:
						msg = string.Format(CultureInfo.CurrentCulture, Resources.InterimOperationComplete_1, report.STFileName);
						break;
					case DownloadProgressType.FileDeleteStarting:
						msg = string.Format(CultureInfo.CurrentCulture, Resources.OperationStarting_1, report.STFileName);
						break;
				}
			}
			else
			{
				// Any non-successful status marks the whole sync as failed, and the message
				// carries the status and the error text.
				_hasErrors = true;
				msg = string.Format(CultureInfo.CurrentCulture, Resources.ManifestSynchronizationError_2, report.Status, report.ErrorMessage);
			}

			if (catalogProgress != null)
			{
				catalogProgress.Report(new CatalogProgress(msg, true, false));
			}
		}

		private async Task<bool> SynchronizeCacheToLatestManifestAsync(Uri manifestLocation, string cacheFolder, IProgress<CatalogProgress> catalogProgress)
		{
			Semaphore syncSemaphore = null;
			_hasErrors = false;
			using (var synchronizer = new ManifestSynchronizer(manifestLocation, cacheFolder))
			{
				try
				{
					// The name comes from this type's assembly-qualified name, so the one-slot
					// semaphore is shared across processes on the machine and only one such sync
					// runs at a time; WaitOne blocks with no timeout until the slot frees.
					syncSemaphore = new Semaphore(1, 1, GetType().AssemblyQualifiedName);
					syncSemaphore.WaitOne(Timeout.Infinite, false);

					void DownloadProgressReporterPartial(MELRERO.Deployment.Distribution.DownloadProgress rep) => DownloadProgressReporter(rep, catalogProgress);

					await synchronizer.SyncAllFilesWithManifestAsync(System.Threading.CancellationToken.None, new Progress<MELRERO.Deployment.Distribution.DownloadProgress>(DownloadProgressReporterPartial)).ConfigureAwait(false);
					if (_hasErrors == false)
					{
						// The last sync time is stamped in UTC only when no file failed.
						PropertiesController.LastSyncTime = DateTime.UtcNow;
					}
				}
				catch (Exception ex)
				{
					// Critical exceptions are rethrown unchanged; all others are logged and
					// wrapped, so callers handle a single exception type.
					if (ex.IsCritical()) { throw; }
					Logging.WriteLog("{0} {1}", Resources.FailedToParseManifest, ex.Message);
					throw new UpdatesCatalogException(Resources.FailedToParseManifest, ex);
				}
				finally
				{
					// The null check covers a failure while creating the semaphore, when there is
					// nothing to release.
					if (syncSemaphore != null)
					{
						syncSemaphore.Release();
						syncSemaphore.Dispose();
					}
				}
			}

			return _hasErrors;
		}
	}
}
