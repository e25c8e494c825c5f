/*
 * Holds the catalogs of one definition file keyed by Id, writes them back to that file and
 * refreshes them. UpdateCatalogsAsync works in order: user catalogs take their last-modified date
 * from their origin, catalogs already held take the fields of matching referenced catalogs, and
 * then imported catalogs with a newer known update are downloaded and imported one at a time. Save
 * writes every catalog's Serialize output inside one files element, under the lock that
 * UpdatesCatalogCollectionBuilder provides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Catalog
{
	public sealed class UpdatesCatalogCollection : System.Collections.Generic.IEnumerable<UpdatesCatalog>, System.Collections.IEnumerable
	{
		private readonly string _filePath;
		private readonly System.Collections.Generic.IDictionary<System.Guid, UpdatesCatalog> _updatesCatalogCollection = new System.Collections.Generic.Dictionary<System.Guid, UpdatesCatalog>();

		internal UpdatesCatalogCollection(string updatesCatalogsDefinitionPath)
		{
			this._filePath = updatesCatalogsDefinitionPath;
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException for an Id already present, so an existing
		/// catalog is never silently replaced.
		/// </summary>
		public void Add(UpdatesCatalog catalog)
		{
			MELRERO.Core.Argument.NotNull<SYVIRIO.Controllers.Catalog.UpdatesCatalog>(catalog, "catalog");
			this._updatesCatalogCollection.Add(catalog.Id, catalog);
		}

		/// <summary>
		/// Removes by Id, so a different instance with the same Id is removed too; an Id that is
		/// not present is ignored.
		/// </summary>
		public void Remove(UpdatesCatalog catalog)
		{
			MELRERO.Core.Argument.NotNull<SYVIRIO.Controllers.Catalog.UpdatesCatalog>(catalog, "catalog");
			this._updatesCatalogCollection.Remove(catalog.Id);
		}

		/// <summary>
		/// Rewrites the whole file from the in-memory catalogs, with no XML declaration and tab
		/// indents.
		/// </summary>
		public void Save()
		{
			UpdatesCatalogCollectionBuilder.ExecuteInSynchronizationLock(delegate
			{
				XmlWriterSettings settings = new XmlWriterSettings
				{
					OmitXmlDeclaration = true,
					Indent = true,
					IndentChars = "\t"
				};
				using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(this._filePath, settings))
				{
					writer.WriteStartElement("files");
					foreach (UpdatesCatalog catalog in this._updatesCatalogCollection.Values)
					{
						catalog.Serialize(writer);
					}
					writer.WriteEndElement();
				}
			});
		}

		public async Task UpdateCatalogsAsync(AllImportedCatalogs allImportedCatalogs, UpdatesCatalogCollection referencedCatalogs, SettingsData settingsData, CancellationToken cancellationToken)
		{
			System.Collections.Generic.IEnumerable<UpdatesCatalog> userCatalogs = this._updatesCatalogCollection.Values.Where((UpdatesCatalog catalog) =>
			{
				return catalog.CatalogType == CatalogType.User;
			});
			// Each origin is queried and awaited before the next, so one failing request stops all
			// remaining steps.
			foreach (UpdatesCatalog userCatalog in userCatalogs)
			{
				await userCatalog.UpdateUserCatalogFromAsync(userCatalog.OriginUri).ConfigureAwait(false);
			}
			if (referencedCatalogs != null)
			{
				foreach (UpdatesCatalog availableUpdate in referencedCatalogs)
				{
					UpdatesCatalog activeImport;
					// Referenced catalogs not already in this collection are skipped, so this step
					// never adds catalogs.
					if (this._updatesCatalogCollection.TryGetValue(availableUpdate.Id, out activeImport))
					{
						activeImport.UpdateFrom(availableUpdate);
					}
				}
			}
			// Evaluated lazily, so it sees the dates written by the two earlier steps; inactive
			// catalogs are included only when allImportedCatalogs is Yes.
			System.Collections.Generic.IEnumerable<UpdatesCatalog> catalogsToUpdate = this._updatesCatalogCollection.Values.Where((UpdatesCatalog cat) =>
			{
				return cat.IsImported && cat.LastKnownUpdate > cat.LastImported && (allImportedCatalogs == AllImportedCatalogs.Yes || cat.Active);
			});
			foreach (UpdatesCatalog updateCatalog in catalogsToUpdate)
			{
				await UpdatesCatalogDownloader.DownloadAndImportOrUpdateAsync(updateCatalog, false, false, false, settingsData, null, cancellationToken).ConfigureAwait(false);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public System.Collections.Generic.IEnumerator<UpdatesCatalog> GetEnumerator()
		{
			return this._updatesCatalogCollection.Values.GetEnumerator();
		}

		/// <summary>
		/// Returns SDP XML only for a catalog in this collection. A null or unknown catalogId is
		/// logged, with null written out for a missing id, and gives an empty string.
		/// </summary>
		internal string GetSdpXml(System.Nullable<System.Guid> catalogId, System.Guid updateId)
		{
			if (catalogId.HasValue && this._updatesCatalogCollection.ContainsKey(catalogId.Value))
			{
				return UpdatesCatalogFile.GetSdpXml(catalogId.Value, updateId);
			}
			string catalogIdText;
			if (!catalogId.HasValue)
			{
				catalogIdText = null;
			}
			else
			{
				catalogIdText = catalogId.GetValueOrDefault().ToString("D", CultureInfo.InvariantCulture);
			}
			Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, SYVIRIO.Controllers.Properties.Resources.ImportedCatalogNotFound_1, catalogIdText ?? "null"));
			return string.Empty;
		}

		internal bool TryGetCatalog(System.Guid catalogId, out UpdatesCatalog catalog)
		{
			return this._updatesCatalogCollection.TryGetValue(catalogId, out catalog);
		}
	}
}
