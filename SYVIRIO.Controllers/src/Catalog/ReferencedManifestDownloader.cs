namespace SYVIRIO.Controllers.Catalog
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Linq;
	using System.Net.Http;
	using System.Threading.Tasks;
	using MELRERO.Core;
	using MELRERO.Deployment.Distribution;
	using MELRERO.Engines.Catalog;
	using SYVIRIO.Controllers.Properties;
	using SYVIRIO.Controllers.Settings;
	using Logging = SYVIRIO.Controllers.Logging;

	public static class ReferencedManifestDownloader
	{
		/// <summary>
		/// Returns null when no referenced manifest file exists after syncing; otherwise merges its
		/// catalogs into mainUpdatesCatalog by Id and returns the parsed manifest.
		/// </summary>
		public static async Task<UpdatesCatalogCollection> DownloadReferencedManifestAndParseAsync(UpdatesCatalogCollection mainUpdatesCatalog, SettingsData settingsData)
		{
			Argument.NotNull(mainUpdatesCatalog, nameof(mainUpdatesCatalog));
			Argument.NotNull(settingsData, nameof(settingsData));

			await DownloadReferencedManifestAndSynchronizeFilesAsync(settingsData).ConfigureAwait(false);
			if (!File.Exists(PropertiesController.ReferencedManifestFilePath))
			{
				return null;
			}

			var referencedManifestUpdatesCatalog = UpdatesCatalogCollectionBuilder.Create(PropertiesController.ReferencedManifestFilePath);
			foreach (var referencedCatalog in referencedManifestUpdatesCatalog)
			{
				var existingCatalog = mainUpdatesCatalog.FirstOrDefault(catalog => catalog.Id == referencedCatalog.Id);
				if (existingCatalog == null)
				{
					mainUpdatesCatalog.Add(referencedCatalog);
				}
				else
				{
					// Catalogs with a known Id are updated in place so the existing object, and
					// references to it, are kept.
					existingCatalog.UpdateFrom(referencedCatalog);
				}
			}

			return referencedManifestUpdatesCatalog;
		}

		private static void CopyReferencedManifestInternal(string referencedManifestPath, Stream documentStream)
		{
			// Called within the catalog synchronization lock, so the target file is written directly.
			using (var fileStream = File.OpenWrite(referencedManifestPath))
			{
				documentStream.CopyTo(fileStream);
				// File.OpenWrite does not truncate, so the length is cut to what was written; a
				// shorter new file would otherwise keep the old tail.
				fileStream.SetLength(fileStream.Position);
			}
		}

		private static async Task DownloadReferencedManifestAndSynchronizeFilesAsync(SettingsData settingsData)
		{
			// Get the referenced manifests from the manifest file
			System.Collections.Generic.IReadOnlyCollection<CoreReferencedManifest> referencedManifests;
			try
			{
				referencedManifests = ManifestSynchronizer.GetReferencedManifests(PropertiesController.ManifestFilePath);
			}
			#pragma warning disable ST0002
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
			{
				Logging.WriteLog(e.Message);
				return;
			}
			#pragma warning restore ST0002

			if ((referencedManifests == null) || (referencedManifests.Count == 0))
			{
				// No data to return
				return;
			}

			// Use the first manifest.
			var partnerManifestUri = referencedManifests.First().XmlSource;

			// Target path of the referenced manifest
			var referencedManifestPath = PropertiesController.ReferencedManifestFilePath;

			// If the url returned is not a local file, and we're running disconnected, we want to look in our cab path (downloaded files location).
			// If the DownloadedXmlFilePath doesn't exist, but our target file exists, we're likely switching from disconnected mode,
			// but have already downloaded it.
			if (!partnerManifestUri.IsFile && settingsData.RunDisconnected)
			{
				var filePath = PropertiesController.DownloadedXmlFilePath(partnerManifestUri, settingsData.LocalSourceFolder);
				if (!File.Exists(referencedManifestPath) && !File.Exists(filePath))
				{
					Logging.WriteLog(Resources.FileNotFound_1, referencedManifestPath);
					return;
				}

				if (File.Exists(referencedManifestPath))
				{
					// Don't overwrite or try to download anything.  The file already exists, so the best we can do is use what we have.
					return;
				}

				// Try to use the previously downloaded file, if we can.
				partnerManifestUri = new Uri(filePath);
			}

			try
			{
				if (partnerManifestUri.IsFile)
				{
					using (var documentStream = File.OpenRead(partnerManifestUri.LocalPath))
					{
						var valid = FileIntegrityCheck.XmlSignatureByST(documentStream);
						if (!valid)
						{
							Logging.WriteLog(Resources.SignatureNotValid_2, partnerManifestUri.LocalPath, null);
							return;
						}

						// Compared against OriginalString, so the source and target must be
						// written the same way, ignoring case, to count as one file.
						if (string.Equals(partnerManifestUri.OriginalString, referencedManifestPath, StringComparison.OrdinalIgnoreCase))
						{
							// The source file is already the referenced manifest
							return;
						}

						// The signature check read the stream through, so it is rewound before
						// being copied.
						documentStream.Seek(0, SeekOrigin.Begin);

						UpdatesCatalogCollectionBuilder.ExecuteInSynchronizationLock(() => CopyReferencedManifestInternal(referencedManifestPath, documentStream));
					}
				}
				else
				{
					using (var httpStream = await HttpExtensions.DefaultHttpClient.GetStreamAsync(partnerManifestUri).ConfigureAwait(false))
					{
						if (httpStream == null)
						{
							Logging.WriteLog(Resources.FailedToDownload_3, partnerManifestUri, null, null);
							return;
						}

						using (var memoryStream = new MemoryStream())
						{
							await httpStream.CopyToAsync(memoryStream).ConfigureAwait(false);
							memoryStream.Seek(0, SeekOrigin.Begin);

							var valid = FileIntegrityCheck.XmlSignatureByST(memoryStream);
							if (!valid)
							{
								Logging.WriteLog(Resources.SignatureNotValid_2, partnerManifestUri.AbsoluteUri, null);
								return;
							}

							// The whole body is buffered and checked first, so an unsigned
							// download never touches the target file.
							memoryStream.Seek(0, SeekOrigin.Begin);
							UpdatesCatalogCollectionBuilder.ExecuteInSynchronizationLock(() => DownloadReferencedManifestInternal(referencedManifestPath, partnerManifestUri, memoryStream));
						}
					}
				}
			}
			catch (Exception e)
			{
				// Critical exceptions are rethrown; all others are logged and leave any existing
				// target file as it was.
				if (e.IsCritical())
				{
					// Don't wrap critical exceptions
					throw;
				}

				Logging.WriteLog(Resources.FailedToDownload_3, partnerManifestUri, null, null);
				Logging.WriteLog(Resources.ExceptionMessage_3, e.GetType().ToString(), e.Message, e.InnerException?.Message);
			}
		}

		private static void DownloadReferencedManifestInternal(string referencedManifestPath, Uri referencedManifestUri, Stream memoryStream)
		{
			using (var fs = File.OpenWrite(referencedManifestPath))
			{
				Logging.WriteLog(Resources.SuccessfullyDownloaded_1, referencedManifestUri);
				memoryStream.CopyTo(fs);
				fs.Flush();
				// Truncate after writing, because OpenWrite keeps the old length when the new
				// content is shorter.
				fs.SetLength(fs.Position);
			}
		}
	}
}
