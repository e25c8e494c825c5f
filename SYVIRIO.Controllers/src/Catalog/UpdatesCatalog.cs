/*
 * Describes one updates catalog: its licensing, its import status, the files it keeps under the
 * data files location and its XML record in the catalog definition file. Status is derived on each
 * read from the catalog type, any Importing status set on it, whether the imported zip exists, and
 * the dates of the last import and last known update. Serialize writes the record that
 * UpdatesCatalogCollection.Save groups under a files element. UpdateFrom refreshes the record from
 * a referenced catalog with the same Id, and UpdateUserCatalogFromAsync refreshes a user catalog's
 * last known date from its origin. ImportItem pairs a publisher package with an import state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace SYVIRIO.Controllers.Catalog
{
	/// <summary>
	/// Keyed by Id through IKeyedType; UniqueId returns the same value.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Name={Name} Active={Active} Type={CatalogType}")]
	public sealed class UpdatesCatalog : MELRERO.Core.IKeyedType<System.Guid>
	{
		private bool _active;
		private bool _activeWhenLoaded;
		private CatalogStatus _catalogStatus;
		private CatalogType _catalogType;
		private string _certificatesDirectoryPath;
		private UpdatesCatalog _customPackageDataCatalog;
		private string _description;
		private string _fileName;
		private System.Guid _id;
		private System.DateTime _lastChecked;
		private CatalogFileInfo _lastImported;
		private CatalogFileInfo _lastKnownUpdate;
		private string _name;
		private System.Uri _originUri;
		private string _v2DirectoryPath;
		private string _xmlFilePath;

		public bool Active
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._active;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._active = value;
			}
		}

		public bool ActiveWhenLoaded
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._activeWhenLoaded;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._activeWhenLoaded = value;
			}
		}

		/// <summary>
		/// Last segment of OriginUri's original text, for example update.cab for a URI ending in
		/// /files/update.cab; it requires OriginUri to be set.
		/// </summary>
		internal string CabFileName
		{
			get { return System.IO.Path.GetFileName(this.OriginUri.OriginalString); }
		}

		/// <summary>
		/// The downloaded file goes under the catalog's temp folder, which is named after the Id
		/// inside the data files location.
		/// </summary>
		public string CabFilePath
		{
			get { return System.IO.Path.Combine(this.BuildTempFolderPath(), System.IO.Path.GetFileName(this.OriginUri.OriginalString)); }
		}

		public CatalogType CatalogType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._catalogType;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._catalogType = value;
			}
		}

		internal string CertificatesDirectoryPath
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._certificatesDirectoryPath;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._certificatesDirectoryPath = value;
			}
		}

		public UpdatesCatalog CustomPackageDataCatalog
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._customPackageDataCatalog;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._customPackageDataCatalog = value;
			}
		}

		public string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._description;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._description = value;
			}
		}

		internal string FileName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._fileName;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._fileName = value;
			}
		}

		public System.Guid Id
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._id;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._id = value;
			}
		}

		/// <summary>
		/// The index is read from the same per-catalog temp folder as the downloaded file.
		/// </summary>
		internal string IndexFilePath
		{
			get { return System.IO.Path.Combine(this.BuildTempFolderPath(), "index.xml"); }
		}

		/// <summary>
		/// All three conditions must hold: an import record exists, it is not a default record, and
		/// the zip named after the Id is on disk. Deleting the zip therefore turns Status back to
		/// NotImported.
		/// </summary>
		public bool IsImported
		{
			get { return this.LastImported != null && !this.LastImported.IsDefault && System.IO.File.Exists(this.ZipFilePath); }
		}

		public bool IsLicensed
		{
			get
			{
				// Calvavex is always licensed. Standard needs the partner-catalog licence and User
				// needs the user-supplied licence. Any other type is unlicensed.
				if (this._catalogType != SYVIRIO.Controllers.Catalog.CatalogType.Calvavex)
				{
					if (this._catalogType != SYVIRIO.Controllers.Catalog.CatalogType.Standard || !SYVIRIO.Controllers.Licensing.Licensing.IsPartnerCatalogsEnabled)
					{
						return this._catalogType == SYVIRIO.Controllers.Catalog.CatalogType.User && SYVIRIO.Controllers.Licensing.Licensing.IsUserSuppliedCatalogsEnabled;
					}
				}
				return true;
			}
		}

		public bool IsUserCatalog
		{
			get { return this._catalogType == SYVIRIO.Controllers.Catalog.CatalogType.User; }
		}

		public System.DateTime LastChecked
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._lastChecked;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._lastChecked = value;
			}
		}

		public CatalogFileInfo LastImported
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._lastImported;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._lastImported = value;
			}
		}

		public CatalogFileInfo LastKnownUpdate
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._lastKnownUpdate;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._lastKnownUpdate = value;
			}
		}

		/// <summary>
		/// Returns the licensed text, or an unlicensed reason that matches the catalog type. An
		/// unlicensed type other than Standard or User gives an empty string.
		/// </summary>
		public string Licensed
		{
			get
			{
				if (this.IsLicensed)
				{
					return SYVIRIO.Controllers.Properties.Resources.Licensed;
				}
				switch (this.CatalogType)
				{
					case SYVIRIO.Controllers.Catalog.CatalogType.Standard:
						{
							return SYVIRIO.Controllers.Properties.Resources.OptionalCatalogsNotLicensed;
						}
					case SYVIRIO.Controllers.Catalog.CatalogType.User:
						{
							return SYVIRIO.Controllers.Properties.Resources.UserCatalogsNotLicensed;
						}
					default:
						{
							return string.Empty;
						}
				}
			}
		}

		public string Name
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._name;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._name = value;
			}
		}

		public System.Uri OriginUri
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._originUri;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._originUri = value;
			}
		}

		public CatalogStatus Status
		{
			get
			{
				// The order of these checks matters. Calvavex is always Automatic. An Importing
				// status that was set outranks the disk check. After that the status comes from
				// the import record and the dates. The getter only returns Automatic, Importing,
				// NotImported, UpdateAvailable or UpToDate, whatever value was set.
				if (this._catalogType == SYVIRIO.Controllers.Catalog.CatalogType.Calvavex)
				{
					return CatalogStatus.Automatic;
				}
				if (this._catalogStatus == CatalogStatus.Importing)
				{
					return this._catalogStatus;
				}
				if (!this.IsImported)
				{
					return CatalogStatus.NotImported;
				}
				// Reached only after IsImported succeeds, so _lastImported is set here. A known
				// update dated later than the last import, for example by one day, gives
				// UpdateAvailable, and equal dates give UpToDate.
				if (this._lastKnownUpdate.Date > this._lastImported.Date)
				{
					return CatalogStatus.UpdateAvailable;
				}
				return CatalogStatus.UpToDate;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._catalogStatus = value;
			}
		}

		public string StatusString
		{
			get
			{
				// Any value other than the five named here falls back to the NotImported text.
				switch (this.Status)
				{
					case CatalogStatus.UpdateAvailable:
						{
							return SYVIRIO.Controllers.Properties.Resources.UpdateAvailable;
						}
					case CatalogStatus.UpToDate:
						{
							return SYVIRIO.Controllers.Properties.Resources.UpToDate;
						}
					case CatalogStatus.Importing:
						{
							return SYVIRIO.Controllers.Properties.Resources.Importing;
						}
					case CatalogStatus.Imported:
						{
							return SYVIRIO.Controllers.Properties.Resources.Imported;
						}
					case CatalogStatus.Automatic:
						{
							return SYVIRIO.Controllers.Properties.Resources.Automatic;
						}
					default:
						{
							return SYVIRIO.Controllers.Properties.Resources.NotImported;
						}
				}
			}
		}

		internal string V2DirectoryPath
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._v2DirectoryPath;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._v2DirectoryPath = value;
			}
		}

		internal string XmlFilePath
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._xmlFilePath;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._xmlFilePath = value;
			}
		}

		/// <summary>
		/// Stored directly in the data files location as the hyphenated Id plus .zip, beside the
		/// temp folder that BuildTempFolderPath names after the same Id, not inside it.
		/// </summary>
		public string ZipFilePath
		{
			get { return System.IO.Path.Combine(PropertiesController.DataFilesLocation, this.Id.ToString("D", System.Globalization.CultureInfo.InvariantCulture) + ".zip"); }
		}

		public override string ToString()
		{
			return this.Name;
		}

		public System.Guid UniqueId
		{
			get { return this.Id; }
		}

		/// <summary>
		/// Removes the per-catalog temp folder recursively. A non-critical failure is logged and
		/// ignored, and a critical exception propagates.
		/// </summary>
		internal void DeleteTempFiles()
		{
			try
			{
				System.IO.Directory.Delete(this.BuildTempFolderPath(), true);
			}
			catch (System.Exception exception)
			{
				if (MELRERO.Core.ExceptionExtensions.IsCritical(exception))
				{
					throw;
				}
				Logging.WriteLog(exception, "C:\\BuildAgent\\_work\\6\\s\\Dev\\Src\\SCCM\\SYVIRIO.Controllers\\Catalog\\UpdatesCatalog.cs", "DeleteTempFiles", 330);
			}
		}

		/// <summary>
		/// First fills a missing last known update or last import with a new CatalogFileInfo, so
		/// this call changes the object as well as writing it. It writes one file element with
		/// digest, lastImported and lastChecked children, with every date in round-trip o format
		/// and every number in invariant culture.
		/// </summary>
		internal void Serialize(System.Xml.XmlWriter writer)
		{
			MELRERO.Core.Argument.NotNull<System.Xml.XmlWriter>(writer, "writer");
			if (this._lastKnownUpdate == null)
			{
				this._lastKnownUpdate = new CatalogFileInfo();
			}
			if (this._lastImported == null)
			{
				this._lastImported = new CatalogFileInfo();
			}
			writer.WriteStartElement("file");
			// bool.ToString gives True or False, so the value is lowercased to true or false.
			writer.WriteAttributeString("active", this.Active.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
			writer.WriteAttributeString("optional", "true");
			writer.WriteAttributeString("key", this.Id.ToString("D", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("name", this.FileName);
			// An enum value with no name, such as a cast integer, is written as Unknown.
			writer.WriteAttributeString("type", Enum.GetName(typeof(CatalogType), this.CatalogType) ?? "Unknown");
			// Name and Description share one attribute, joined by a tilde.
			writer.WriteAttributeString("description", this.Name + "~" + this.Description);
			writer.WriteAttributeString("date", this.LastKnownUpdate.Date.ToString("o", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("dateTime", this.LastKnownUpdate.Date.ToString("o", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("size", this.LastKnownUpdate.Size.ToString(CultureInfo.InvariantCulture));
			// Requires OriginUri to be set, as the cab path properties do.
			writer.WriteAttributeString("downloadUri", this.OriginUri.OriginalString);
			writer.WriteStartElement("digest");
			writer.WriteAttributeString("value", this.LastKnownUpdate.Digest);
			writer.WriteAttributeString("algorithm", "http://www.w3.org/2000/09/xmldsig#sha1");
			writer.WriteEndElement();
			writer.WriteStartElement("lastImported");
			writer.WriteAttributeString("date", this.LastImported.Date.ToString("o", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("size", this.LastImported.Size.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("digest", this.LastImported.Digest);
			writer.WriteAttributeString("count", this.LastImported.Count.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
			writer.WriteStartElement("lastChecked");
			writer.WriteAttributeString("date", this.LastChecked.ToString("o", CultureInfo.InvariantCulture));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the fields a referenced catalog supplies and keeps local state such as Active,
		/// LastImported, LastChecked and the set status. The Ids must match, or ArgumentException
		/// is thrown before anything changes.
		/// </summary>
		internal void UpdateFrom(UpdatesCatalog manifestUpdate)
		{
			if (manifestUpdate.Id != this._id)
			{
				throw new System.ArgumentException(SYVIRIO.Controllers.Properties.Resources.IdsDoNotMatch);
			}
			this.Name = manifestUpdate.Name;
			this._description = manifestUpdate.Description;
			this._originUri = manifestUpdate.OriginUri;
			this._catalogType = manifestUpdate.CatalogType;
			this._lastKnownUpdate = manifestUpdate.LastKnownUpdate;
		}

		/// <summary>
		/// Records when the check ran, in local time, and replaces only the Date of the last known
		/// update with the origin's last-modified time. Status later compares that date with the
		/// last import date.
		/// </summary>
		public async System.Threading.Tasks.Task UpdateUserCatalogFromAsync(System.Uri originUri)
		{
			MELRERO.Core.Argument.NotNull<System.Uri>(originUri, "originUri");
			System.DateTime lastModified = await HttpExtensions.LastModifiedAsync(originUri).ConfigureAwait(false);
			this._lastChecked = System.DateTime.Now;
			this._lastKnownUpdate.Date = lastModified;
		}

		/// <summary>
		/// Folder named by the hyphenated Id under the data files location; CabFilePath,
		/// IndexFilePath and DeleteTempFiles all use it.
		/// </summary>
		private string BuildTempFolderPath()
		{
			return System.IO.Path.Combine(PropertiesController.DataFilesLocation, this.Id.ToString("D", CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Pairs one publisher package with the import state it was given; the package can be replaced,
	/// but the state is fixed at construction.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("ID= {Package.UniqueId} State={State}")]
	internal sealed class ImportItem
	{
		private readonly ImportState _state;

		private MELRERO.Wsus.Publisher.PackageInfo _package;

		internal MELRERO.Wsus.Publisher.PackageInfo Package
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._package;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._package = value;
			}
		}

		internal ImportState State
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._state;
			}
		}

		internal ImportItem(MELRERO.Wsus.Publisher.PackageInfo package, ImportState state)
		{
			this._package = package;
			this._state = state;
		}
	}
}
