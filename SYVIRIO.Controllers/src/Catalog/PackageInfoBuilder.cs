/*
 * Fills a catalog view model with packages and their status in a fixed order. The Calvavex catalog
 * is parsed first, unless its entry is marked inactive, and licensed optional catalogs are added
 * after it. Then the language filter, the update server publishing state, the active operation
 * statuses and the templates are applied to the packages loaded by those parse steps. Every step
 * works on the same model. Failures of the handled kinds are logged rather than thrown, so the
 * workflow can still return a result when a catalog could not be read.
 */
namespace SYVIRIO.Controllers.Catalog
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using MELRERO.Core;
	using SYVIRIO.Branding;
	using SYVIRIO.Controllers.Alerts;
	using SYVIRIO.Controllers.Licensing;
	using SYVIRIO.Controllers.Properties;
	using SYVIRIO.Controllers.Settings;
	using MELRERO.Wsus.Publisher;

	public static class PackageInfoBuilder
	{
		// Operations

		public static async Task<CatalogParseState> PopulateCatalogViewModelWorkflowAsync(CatalogViewModel model, SettingsData settingsData, AllImportedCatalogs allImportedCatalogs, AlertsController alertsController, PackagePublisher packagePublisher, IProgress<CatalogProgress> catalogProgress, CancellationToken cancellationToken)
		{
			// The publisher, alert controller and progress reporter may be null because every call
			// on them is guarded; the model and its catalog list are required because the parse
			// steps enumerate UpdatesCatalog directly.
			Argument.NotNull(model, nameof(model));
			Argument.NotNull(model.UpdatesCatalog, nameof(model.UpdatesCatalog));
			Argument.NotNull(settingsData, nameof(settingsData));

			// The parse state wraps the model up front; only the template step writes to it, by
			// setting TemplateConflictIds.
			var result = new CatalogParseState(model);

			// Parsing must come first, because the language filter, publisher refresh, status
			// update and template step all work on the packages it loads.
			await ParsePackageInfosAsync(model, settingsData, allImportedCatalogs, alertsController, catalogProgress, cancellationToken).ConfigureAwait(false);
			await ApplyLanguageFiltersToPackagesAsync(model, settingsData).ConfigureAwait(false);

			// If provided, refresh the package publishing status directly after parsing the packages
			packagePublisher?.UpdatePackagesFromUpdateServer(model.Packages);

			// Update Operation Statuses
			await UpdateOperationStatusesAsync(model, cancellationToken).ConfigureAwait(false);

			await PopulateTemplatesAsync(model, result, cancellationToken).ConfigureAwait(false);
			return result;
		}

		private static async Task ApplyLanguageFiltersToPackagesAsync(CatalogViewModel model, SettingsData settingsData)
		{
			var languagesToDisplay = await settingsData.LanguagesToDisplayAsync().ConfigureAwait(false);
			// A null or empty language list is logged as all and still passed unchanged to
			// ApplyLanguageFilter; otherwise the codes are joined with commas, for example en,de.
			Logging.WriteLog(Resources.LanguageFilter_1, (languagesToDisplay == null) || (languagesToDisplay.Count == 0) ? "all" : string.Join(",", languagesToDisplay.Cast<string>()));
			model.ApplyLanguageFilter(languagesToDisplay);
		}

		private static void ParseOptionalCatalogs(CatalogViewModel model, AllImportedCatalogs allImportedCatalogs)
		{
			// Optional catalogs are only used for publishing packages. No UI support.
			foreach (var updatesCatalog in model.UpdatesCatalog)
			{
				// Catalogs that are not imported are always skipped; imported but inactive ones
				// are skipped unless the caller passed AllImportedCatalogs.Yes.
				if (!updatesCatalog.IsImported || (allImportedCatalogs != AllImportedCatalogs.Yes && !updatesCatalog.Active))
				{
					continue;
				}

				// Standard catalogs need partner catalogs enabled and User catalogs need user
				// supplied catalogs enabled; every other type, including Calvavex and
				// CustomPackageData, is never added here.
				switch (updatesCatalog.CatalogType)
				{
					case CatalogType.Standard:
						if (!Licensing.IsPartnerCatalogsEnabled)
						{
							continue;
						}

						break;
					case CatalogType.User:
						if (!Licensing.IsUserSuppliedCatalogsEnabled)
						{
							continue;
						}

						break;
					default:
						continue;
				}

				model.AddPackages(UpdatesCatalogFile.ParseUpdatesCatalog(updatesCatalog));
			}
		}

		private static async Task ParsePackageInfosAsync(CatalogViewModel model, SettingsData settingsData, AllImportedCatalogs allImportedCatalogs, AlertsController alertsController, IProgress<CatalogProgress> catalogProgress, CancellationToken cancellationToken)
		{
			var stCatalog = model.UpdatesCatalog.FirstOrDefault(catalog => catalog.CatalogType == CatalogType.Calvavex);

			// With the null-coalescing default, the Calvavex catalog is still parsed when the
			// collection has no entry of that type; only an entry explicitly marked inactive skips
			// it.
			if (stCatalog?.Active ?? true)
			{
				await ParseSTCatalogAsync(model, settingsData, alertsController, catalogProgress, cancellationToken).ConfigureAwait(false);
			}

			if (Licensing.IsOptionalCatalogsLicensed)
			{
				ParseOptionalCatalogs(model, allImportedCatalogs);
			}
		}

		private static async Task ParseSTCatalogAsync(CatalogViewModel model, CatalogAccessor catalogAccessor, Version containerVersion, IProgress<CatalogProgress> catalogProgress, CancellationToken cancellationToken)
		{
			catalogProgress?.Report(new CatalogProgress(Resources.ParsingCatalogs, false, false));

			try
			{
				// Read catalog metadata
				Logging.WriteLog(Resources.GetingCatalogMetadataFrom_1, catalogAccessor.ContainerPath);
				// The index read starts before the download methods are awaited, so the two reads
				// can overlap; the index task is awaited only afterwards.
				var packagesTask = catalogAccessor.GetIndexAsync(cancellationToken);
				var downloadMethods = await catalogAccessor.GetDownloadMethodsAsync(cancellationToken).ConfigureAwait(false);
				var packageInfos = await packagesTask.ConfigureAwait(false);
				foreach (var p in packageInfos)
				{
					// A package whose PatchId has no entry in the method map keeps whatever
					// DownloadMethod it already had.
					if (downloadMethods.TryGetValue(p.PatchId, out var method))
					{
						p.DownloadMethod = method;
					}

					p.CatalogId = PackageInfo.STCatalogId;
					p.CatalogName = PropertiesController.ProductBrandCatalogName;
				}

				Logging.WriteLog(Resources.CatalogContainsXUpdates_1, packageInfos.Count);

				model.Bind(packageInfos, containerVersion, Licensing.IsTrialActive);
			}
			catch (InvalidOperationException e)
			{
				var errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorParsingCatalog_2, Branded.ShortProductName, e.Message);

				Logging.WriteLog(errorMessage);
				Logging.WriteExceptionAndInnerExceptions(e);

				// ObjectDisposedException derives from InvalidOperationException, so it lands in
				// this catch; it is logged but not reported as a progress error.
				if (!(e is ObjectDisposedException))
				{
					catalogProgress?.Report(new CatalogProgress(errorMessage, true, true));
				}
			}
			catch (FileNotFoundException x)
			{
				Logging.WriteExceptionAndInnerExceptions(x);
			}
		}

		private static async Task ParseSTCatalogAsync(CatalogViewModel model, SettingsData settingsData, AlertsController alertsController, IProgress<CatalogProgress> catalogProgress, CancellationToken cancellationToken)
		{
			try
			{
				// Verify the catalog exists
				if (!File.Exists(settingsData.CatalogFilePath))
				{
					// A missing file is logged, alerted and reported, but the method does not
					// return here; the steps below still run, and exceptions of the caught types
					// end in the catch blocks.
					Logging.WriteLog(Resources.FileNotFound_1, settingsData.CatalogFilePath);

					if (alertsController != null)
					{
						await alertsController.TriggerAlertAsync(AlertId.CatalogUpdateFailure, cancellationToken).ConfigureAwait(false);
					}

					catalogProgress?.Report(new CatalogProgress(Resources.ErrorDownloadingCatalogs, true, false));
				}

				// Get version from the catalog file path
				var accessor = new CatalogAccessor(settingsData.CatalogFilePath);
				var (containerVersion, lastModified) = accessor.FindVersionInformation();

				// Skip parsing when this catalog version is already loaded
				if ((model.StCatalogVersion == containerVersion) && model.Packages.Any(p => p.IsSTCatalog))
				{
					// Parsing is skipped only when the versions match and at least one Calvavex
					// package is already loaded, so a model with the same version but no such
					// packages is parsed again.
					return;
				}

				Logging.WriteLog(Resources.CatalogVersion_2, containerVersion, lastModified);
				await ParseSTCatalogAsync(model, accessor, containerVersion, catalogProgress, cancellationToken).ConfigureAwait(false);
			}
			catch (InvalidOperationException e)
			{
				var errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorParsingCatalog_2, Branded.ShortProductName, e.Message);

				Logging.WriteLog(errorMessage);
				Logging.WriteExceptionAndInnerExceptions(e);

				if (!(e is ObjectDisposedException))
				{
					catalogProgress?.Report(new CatalogProgress(errorMessage, true, true));
				}
			}
			catch (FileNotFoundException x)
			{
				Logging.WriteExceptionAndInnerExceptions(x);
			}
		}

		private static async Task PopulateTemplatesAsync(CatalogViewModel model, CatalogParseState result, CancellationToken cancellationToken)
		{
			try
			{
				result.TemplateConflictIds = await CatalogManager.PopulateTemplatesAsync(model, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Logging.WriteLog(e);
				// Recoverable errors are logged and swallowed, leaving TemplateConflictIds at its
				// default; any other error is rethrown after logging.
				if (!e.IsRecoverable())
				{
					throw;
				}
			}
		}

		private static async Task UpdateOperationStatusesAsync(CatalogViewModel model, CancellationToken cancellationToken)
		{
			try
			{
				// States are keyed by package id, and entries whose id matches no package in the
				// model are ignored; if the read fails recoverably, every status stays unchanged.
				var activeOperationStates = await ActiveOperationStates.ReadAsync(cancellationToken).ConfigureAwait(false);
				foreach (var kvp in activeOperationStates)
				{
					var packageInfo = model.GetPackageInfoById(kvp.Key);
					if (packageInfo != null)
					{
						packageInfo.OperationStatus = kvp.Value.Status;
					}
				}
			}
			catch (Exception e)
			{
				Logging.WriteLog(e);
				if (!e.IsRecoverable())
				{
					throw;
				}
			}
		}
	}
}
