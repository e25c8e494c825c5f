/*
 * Loads the catalog definition file into a catalog collection, or supplies a default Calvavex
 * entry when the file does not exist. The file is read while holding a machine-wide named
 * semaphore, which the manifest copy code also takes through ExecuteInSynchronizationLock, so
 * processes reading and writing catalog files take turns. After parsing, non-Calvavex catalogs
 * that are not imported are deactivated. CustomPackageData entries are linked to the catalog that
 * shares their name. The Calvavex entry's name is replaced and saved when it differs from the
 * brand name.
 */
namespace SYVIRIO.Controllers.Catalog
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using MELRERO.Core;
	using MELRERO.Core.Xml;
	using SYVIRIO.Branding;
	using SYVIRIO.Controllers.Properties;
	using MELRERO.Wsus.Publisher;
	using Logging = SYVIRIO.Controllers.Logging;

	public static class UpdatesCatalogCollectionBuilder
	{
		// Internal Constants

		private const string CatalogSerializationLockId = @"Global\{FC30D568-E287-4B95-A86C-938E9857A9D2}";

		// Operations

		public static UpdatesCatalogCollection Create(string updatesCatalogsDefinitionPath)
		{
			Argument.NotNullOrEmpty(updatesCatalogsDefinitionPath, nameof(updatesCatalogsDefinitionPath));

			var updatesCatalogs = new UpdatesCatalogCollection(updatesCatalogsDefinitionPath);

			if (File.Exists(updatesCatalogsDefinitionPath))
			{
				return CreateInternal(updatesCatalogsDefinitionPath, updatesCatalogs);
			}

			// When the collection is empty, a default Calvavex entry with the standard file name
			// and origin is added; the not-found message below is logged in either case.
			if (updatesCatalogs.IsEmpty())
			{
				Logging.WriteLog(Resources.AddingDefaultCatalog);

				updatesCatalogs.Add(new UpdatesCatalog
				{
					Id = PackageInfo.STCatalogId,
					CatalogType = CatalogType.Calvavex,
					Name = Branded.ProductBrandCatalogName,
					FileName = "WsusCatalog2.zip",
					Description = Resources.PrimaryCatalogDescription,
					OriginUri = new Uri("http://content.example/data/WsusCatalog2.zip"),
					LastKnownUpdate = new CatalogFileInfo(),
					Active = true,
				});
			}

			Logging.WriteLog(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.FileNotFound_1, updatesCatalogsDefinitionPath));
			return updatesCatalogs;
		}

		internal static void ExecuteInSynchronizationLock(Action catalogFileAction)
		{
			// An initial and maximum count of 1 makes the semaphore a single-holder lock across
			// processes. Release runs in finally, so the slot is returned even when the action
			// throws.
			using (var semaphore = new System.Threading.Semaphore(1, 1, CatalogSerializationLockId, out _, CreateFullAccessSemaphoreSecurity()))
			{
				try
				{
					semaphore.WaitOne();
					catalogFileAction.Invoke();
				}
				finally
				{
					semaphore.Release();
				}
			}
		}

		private static System.Security.AccessControl.SemaphoreSecurity CreateFullAccessSemaphoreSecurity()
		{
			var semaphoreSecurity = new System.Security.AccessControl.SemaphoreSecurity();
			// WorldSid is the Everyone group, so processes running under any account can open and
			// wait on the same semaphore.
			var allowEveryoneRule = new System.Security.AccessControl.SemaphoreAccessRule(
				new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
				System.Security.AccessControl.SemaphoreRights.FullControl,
				System.Security.AccessControl.AccessControlType.Allow);
			semaphoreSecurity.AddAccessRule(allowEveryoneRule);
			return semaphoreSecurity;
		}

		private static UpdatesCatalogCollection CreateInternal(string updatesCatalogsDefinitionPath, UpdatesCatalogCollection updatesCatalogs)
		{
			// Only the file read holds the lock; the fix-ups below work on the in-memory
			// collection.
			ExecuteInSynchronizationLock(() => ParseCatalog(updatesCatalogsDefinitionPath, updatesCatalogs));

			// Any catalog not from MELRERO or imported should be set to not active
			foreach (var uc in updatesCatalogs.Where(catalog => (catalog.CatalogType != CatalogType.Calvavex) && !catalog.IsImported))
			{
				uc.Active = false;
			}

			// Implicitly fix the MELRERO Catalog name if needed
			if (updatesCatalogs.TryGetCatalog(PackageInfo.STCatalogId, out var stCatalog))
			{
				// A case-insensitive match returns without saving, so the file is rewritten only
				// when the stored name really differs.
				if (string.Equals(stCatalog.Name, PropertiesController.ProductBrandCatalogName, StringComparison.OrdinalIgnoreCase))
				{
					return updatesCatalogs;
				}

				stCatalog.Name = PropertiesController.ProductBrandCatalogName;

				updatesCatalogs.Save();
			}

			return updatesCatalogs;
		}

		private static void ParseCatalog(string updatesCatalogsDefinitionPath, UpdatesCatalogCollection updatesCatalogCollection)
		{
			using (var reader = XmlReaderExtensions.CreateContentOnly(updatesCatalogsDefinitionPath))
			{
				try
				{
					// A file without a files element throws InvalidDataException; the catch below
					// logs it and the collection stays empty.
					if (!reader.ReadToFollowing("files"))
					{
						throw new InvalidDataException(Resources.InvalidUpdatesCatalogsFormat);
					}

					// Read to the updatesCatalog node
					reader.ReadToDescendant("file");

					while (reader.IsOnElement("file"))
					{
						var updatesCatalog = ParseSingleUpdatesCatalog(reader);
						updatesCatalogCollection.Add(updatesCatalog);

						reader.ReadToNextSibling("file");
					}

					// Map Custom Package Data Catalog components
					foreach (var updatesCatalogInfo in updatesCatalogCollection.Where(cat => cat.CatalogType == CatalogType.CustomPackageData))
					{
						// Each CustomPackageData entry is linked to the first catalog of another
						// type whose name matches case-insensitively; with no match it stays
						// unlinked, and a later entry with the same name replaces an earlier link.
						var associatedCatalogInfo = updatesCatalogCollection.FirstOrDefault(cat => (cat.CatalogType != CatalogType.CustomPackageData) && string.Equals(cat.Name, updatesCatalogInfo.Name, StringComparison.OrdinalIgnoreCase));
						if (associatedCatalogInfo != null)
						{
							associatedCatalogInfo.CustomPackageDataCatalog = updatesCatalogInfo;
						}
					}
				}
				#pragma warning disable ST0002 // Best effort. No user experience.
				catch (Exception e)
				{
					// When a parse error occurs part way through, every catalog added before it is
					// kept; only critical exceptions leave this method.
					if (e.IsCritical())
					{
						// Don't wrap critical exceptions
						throw;
					}

					Logging.WriteLog(Resources.ExceptionMessage_3, e.GetType().ToString(), e.Message, e.InnerException?.Message);
				}
				#pragma warning restore ST0002
			}
		}

		private static UpdatesCatalog ParseSingleUpdatesCatalog(XmlReader parentReader)
		{
			var updatesCatalog = new UpdatesCatalog
			{
				LastImported = new CatalogFileInfo(),
			};

			using (var fileReader = parentReader.ReadSubtree())
			{
				fileReader.MoveToContent();

				// Since user supplied (CustomPackageData) may not establish a type
				if (Enum.TryParse(fileReader.GetAttribute("type"), out CatalogType catalogType))
				{
					updatesCatalog.CatalogType = catalogType == CatalogType.Standard ? CatalogType.Standard : catalogType;
				}
				else
				{
					updatesCatalog.CatalogType = CatalogType.User;
				}

				// Optional catalogs such as MELRERO partner catalogs are not active
				updatesCatalog.Active = fileReader.GetOptionalAttributeAsBoolean("active") ?? false;

				// A malformed key or downloadUri throws here, which ends the whole parse in
				// ParseCatalog rather than just this entry.
				updatesCatalog.Id = Guid.Parse(fileReader.GetAttributeAsString("key"));
				updatesCatalog.FileName = fileReader.GetAttributeAsString("name");
				updatesCatalog.OriginUri = new Uri(fileReader.GetAttributeAsString("downloadUri"));

				var catalogDescription = fileReader.GetAttributeAsString("description");
				// A tilde after the first character splits the text, so Partner~Drivers gives name
				// Partner and description Drivers. Otherwise the whole text is the description and
				// the name is its first 32 characters; a leading tilde counts as no separator.
				var separatorIndex = catalogDescription.IndexOf('~');
				if (separatorIndex > 0)
				{
					updatesCatalog.Name = catalogDescription.Substring(0, separatorIndex);
					updatesCatalog.Description = catalogDescription.Substring(separatorIndex + 1);
				}
				else
				{
					updatesCatalog.Name = catalogDescription.Substring(0, Math.Min(32, catalogDescription.Length));
					updatesCatalog.Description = catalogDescription;
				}

				// A description of CustomPackageData overrides whatever type attribute was read
				// above.
				if (string.Equals(updatesCatalog.Description, "CustomPackageData", StringComparison.OrdinalIgnoreCase))
				{
					updatesCatalog.CatalogType = CatalogType.CustomPackageData;
				}

				// The file-level dateTime and size are read once here and paired with the sha1
				// digest found below.
				var catalogDateTime = fileReader.GetAttributeAsDateTime("dateTime");
				var size = fileReader.GetAttributeAsInt64("size");

				// Each element in the subtree is checked by name; a digest whose algorithm ends in
				// sha1 sets LastKnownUpdate, and other elements are passed over by the Read at the
				// end of each pass.
				while (!fileReader.EOF)
				{
					if (fileReader.MoveToContent() == XmlNodeType.Element)
					{
						switch (fileReader.Name)
						{
							case "digest":
								if (fileReader.GetAttributeAsString("algorithm").EndsWith("sha1", StringComparison.OrdinalIgnoreCase))
								{
									updatesCatalog.LastKnownUpdate = new CatalogFileInfo(catalogDateTime, fileReader.GetAttributeAsString("value"), size);
								}

								break;
							case "lastImported":
								// The digest is read with XmlReader.GetAttribute, so a missing
								// digest attribute yields null instead of failing.
								updatesCatalog.LastImported = new CatalogFileInfo(fileReader.GetAttributeAsDateTime("date"), fileReader.GetAttribute("digest"), fileReader.GetAttributeAsInt64("size"), fileReader.GetAttributeAsInt32("count"));

								break;

							case "lastChecked":
								updatesCatalog.LastChecked = fileReader.GetAttributeAsDateTime("date");

								break;
						}
					}

					fileReader.Read();
				}
			}

			return updatesCatalog;
		}
	}
}
