/*
 * Loads a software distribution package file into an update services package, checks it against
 * the WSUS server, stages its content under the server's UpdateServicesPackages folder and imports
 * the resulting update metadata into the WSUS database. The constructor parses the package and
 * fixes the package folder. A content publish then runs, in order: rule checks, a size scan,
 * folder creation, file copy, cab creation, cab signing, and a final step that computes sizes and
 * digests, turns the package XML into update XML through an XSLT, creates missing vendor and
 * product categories and imports the update. Metadata-only publishes and packages without
 * installable items go straight to that final step. All steps share the counters, the current
 * progress step and the cancel event, which the cab callback reads and updates while the helper
 * creates or expands cabinets.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using MELRERO.Core;
using MELRERO.Deployment;
using MELRERO.Deployment.Packaging;
using MELRERO.Wsus.Publisher.Properties;

using Microsoft.UpdateServices.Administration;
using Microsoft.UpdateServices.Administration.Internal;
using Microsoft.UpdateServices.Internal;
using Microsoft.UpdateServices.Internal.BaseApi;
using Microsoft.UpdateServices.Internal.DatabaseAccess;

namespace MELRERO.Wsus.Publisher {
	/// <summary>
	/// Each instance holds the single package parsed in its constructor; the publish methods reuse
	/// that parsed state and the paths derived from it.
	/// </summary>
	public sealed class UpdatePublisher : IDisposable {
		/// <summary>
		/// Database access for role checks, latest revision lookups and the final import.
		/// </summary>
		private readonly AdminDataAccess _adminDataAccess;

		/// <summary>
		/// Set by Cancel and polled with a zero timeout, so polling never blocks; a poll that sees
		/// it set throws PackagePublisherOperationCanceledException, or makes the cab callback
		/// return false.
		/// </summary>
		private readonly ManualResetEvent _cancelRequestedEvent;

		/// <summary>
		/// Performs the file copies, cab creation and expansion, hashing and signing for every step
		/// below.
		/// </summary>
		private readonly FileSystemHelper _fileSystemHelper;

		private readonly IUpdateServer _updateServer;

		private readonly IUpdateServerConfiguration _updateServerConfiguration;

		/// <summary>
		/// Root folder for package folders: \\server\UpdateServicesPackages for a local content
		/// cache, or the cache's parent folder plus UpdateServicesPackages for a UNC cache.
		/// </summary>
		private string _basePackagePath;

		/// <summary>
		/// Guid hashed from the lowercased vendor name; it stays Guid.Empty unless the package
		/// names a vendor and at least one product, and it is the parent of each product category.
		/// </summary>
		private Guid _companyCategoryUpdateId;

		/// <summary>
		/// Shared progress counter; the copy, cab and signing steps each reset it before use.
		/// </summary>
		private long _filesProcessed;

		/// <summary>
		/// _basePackagePath combined with _tmpInstallableItemDir; on a failed or cancelled publish
		/// the whole folder is deleted.
		/// </summary>
		private string _fullPackagePath;

		/// <summary>
		/// True once the parsed package lists at least one installable item; when false, publishes
		/// carry metadata only and content steps are skipped.
		/// </summary>
		private bool _hasInstallableItem;

		/// <summary>
		/// Set only after VerifyPackageRulesAndState completes, so later calls skip the checks and
		/// do not append product category ids or bundled update ids a second time.
		/// </summary>
		private bool _hasValidated;

		/// <summary>
		/// Taken from _usp.InstallableItems when the package loads; index 0 is the item that
		/// receives copied or expanded content.
		/// </summary>
		private IList<InstallableItem> _installableItemList;

		private Guid _packageId;

		/// <summary>
		/// Selects what PublishingCabCallback does with each byte count the helper reports, so it
		/// must be set before each cab helper call.
		/// </summary>
		private PublishingProcessProgressStep _progressStep;

		/// <summary>
		/// Bytes reported so far during cab creation or expansion; measured against
		/// _totalSizeForFiles for progress.
		/// </summary>
		private long _sizeForProcessedFiles;

		/// <summary>
		/// Name of the package folder under _basePackagePath: the package id by default, replaced
		/// by a custom name or by the folder recorded on the server.
		/// </summary>
		private string _tmpInstallableItemDir;

		/// <summary>
		/// Files counted by the size scan or the count-mode cab callback; the signing step
		/// overwrites it with one item's cab count.
		/// </summary>
		private long _totalFileCount;

		/// <summary>
		/// Total bytes found by the size scan or count-mode expansion; the copy, cab and expansion
		/// progress events measure against it.
		/// </summary>
		private long _totalSizeForFiles;

		/// <summary>
		/// The parsed package with server-side information; every later step reads and updates it.
		/// </summary>
		private UpdateServicesPackageWithServerInformation _usp;

		/// <summary>
		/// Configuration and both helpers are set before LoadPackageMetadata because that method
		/// checks the user role through _adminDataAccess and builds paths from
		/// _updateServerConfiguration. InitializeDefaultValues runs first so that loading
		/// overwrites the defaults.
		/// </summary>
		public UpdatePublisher(IUpdateServer updateServer, string sdpFile)
		{
			Argument.NotNull(updateServer, "updateServer");
			Argument.NotNullOrEmpty(sdpFile, "sdpFile");
			_updateServer = updateServer;
			_updateServerConfiguration = _updateServer.GetConfiguration();
			Trace.Out().Verbose("Constructing custom Publisher");
			_cancelRequestedEvent = new ManualResetEvent(false);
			_fileSystemHelper = (FileSystemHelper)ClassFactory.CreateInstance(typeof(FileSystemHelper), updateServer);
			_adminDataAccess = (AdminDataAccess)ClassFactory.CreateInstance(typeof(AdminDataAccess), _updateServer);
			InitializeDefaultValues();
			LoadPackageMetadata(sdpFile);
		}

		public bool SignCertWithoutTimeStamp { get; set; }

		/// <summary>
		/// When true, no content is copied and only file details from the package's original source
		/// file are sent with the import; VerifyAndPublishPackage copies the flag onto _usp.
		/// </summary>
		internal bool MetadataOnly { get; set; }

		/// <summary>
		/// Raised synchronously on the publishing thread, including from inside the cab helper
		/// callback, so a slow handler slows the current step.
		/// </summary>
		public event EventHandler<PublishingEventArgs> ProgressHandler;

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Maps a string to a fixed Guid: the UTF-8 bytes are hashed with SHA-1 and the first 16 of
		/// the 20 digest bytes form the Guid. The same input always gives the same Guid, so a
		/// vendor or product name yields the same category id on every publish. Null, empty and
		/// whitespace-only input throw.
		/// </summary>
		public static Guid HashStringToGuid(string source)
		{
			Argument.NotNull(source, "source");
			if (string.IsNullOrWhiteSpace(source))
			{
				throw new ArgumentException(
					string.Format(CultureInfo.CurrentCulture, "Argument cannot be blank: {0}", "source"));
			}

			var sha256Bytes = Encoding.UTF8.GetBytes(source);
			byte[] sha1Guid;
			using (var sha1 = new SHA1CryptoServiceProvider())
			{
				sha1Guid = sha1.ComputeHash(sha256Bytes);
			}

			// Only 16 bytes fit a Guid, so the last 4 digest bytes are dropped.
			var final = new byte[16];
			for (var i = 0; i < 16; i++)
			{
				final[i] = sha1Guid[i];
			}

			return new Guid(final);
		}

		/// <summary>
		/// Only sets the event; the running publish stops at its next poll. The request stays set
		/// until the next publish call resets it.
		/// </summary>
		public void Cancel()
		{
			_cancelRequestedEvent.Set();
		}

		/// <summary>
		/// Publishes with content when the package has installable items and MetadataOnly is false;
		/// otherwise sourcePath is not read and only metadata is imported. A null
		/// packageDirectoryName keeps the default folder name, and httpTimestamp is passed through
		/// to signing.
		/// </summary>
		public void PublishPackage(string sourcePath, string additionalSourcePath, string packageDirectoryName, string httpTimestamp)
		{
			// Counters are reset so that totals from an earlier run on this instance do not skew
			// progress.
			_filesProcessed = 0;
			_sizeForProcessedFiles = 0;
			_totalFileCount = 0;
			_totalSizeForFiles = 0;
			// Clears a cancel request left over from an earlier run, which would otherwise abort
			// this run at its first poll.
			_cancelRequestedEvent.Reset();
			try
			{
				VerifyPackageRulesAndState();
				if (MetadataOnly || !_hasInstallableItem)
				{
					VerifyAndPublishPackage(false);
				}
				else
				{
					if (!Directory.Exists(sourcePath))
					{
						throw new DirectoryNotFoundException(sourcePath);
					}
					// Null skips the check; an empty name passes it and CreatePackageDirectory
					// then ignores it, so the default folder is kept.
					if (packageDirectoryName != null && !CheckPackageDirectoryName(packageDirectoryName))
					{
						throw new ArgumentException("The custom package directory name was invalid, value: " +
						                            packageDirectoryName);
					}

					// gather source size
					Trace.Out().Verbose("PublishPackage(): Beginning Initializing of Source Path '{0}'", sourcePath);
					OnProgressChanged(PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep, sourcePath, 0, 1);
					// Totals add up over both roots, because the scan adds to _totalFileCount and
					// _totalSizeForFiles rather than assigning them.
					InitializeFileCountAndSizeInformation(new DirectoryInfo(sourcePath));
					if (!string.IsNullOrWhiteSpace(additionalSourcePath))
					{
						if (!Directory.Exists(additionalSourcePath))
						{
							throw new DirectoryNotFoundException(additionalSourcePath);
						}
						InitializeFileCountAndSizeInformation(new DirectoryInfo(additionalSourcePath));
					}
					Trace.Out().Verbose("PublishPackage(): Completed Initializing of Source Path '{0}'", sourcePath);
					OnProgressChanged(PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep, sourcePath, 1, 1);
					// Order matters: the folder must exist before files are copied into it, cabs
					// are built from the copied folders, and VerifyAndPublishPackage checks
					// signatures and hashes on the signed cabs.
					CreatePackageDirectory(packageDirectoryName);
					CopyPackageFiles(sourcePath, additionalSourcePath);
					CreatePackageCab();
					SignPackageCab(httpTimestamp);
					VerifyAndPublishPackage(false);
				}
			}
			catch (Exception ex)
			{
				// Critical exceptions propagate at once, without the directory cleanup below.
				if (ex.IsCritical())
				{
					throw;
				}
				if (ex is PackagePublisherOperationCanceledException)
				{
					Trace.Out().Information("Operation was canceled by the User");
				}
				else
				{
					Trace.Out().Error("Operation Failed with Error: {0}", ex.Message);
				}
				// Deletes the whole package folder, which is the custom folder when one was named.
				// A cleanup failure is only logged, so the original exception is the one rethrown.
				try
				{
					if (Directory.Exists(_fullPackagePath))
					{
						Directory.Delete(_fullPackagePath, true);
					}
				}
				catch (Exception ex2)
				{
					Trace.Out().Warning("Failed to clean up the package directory after cancel/error. Details: {0}", ex2.Message);
				}
				throw;
			}
		}

		public void PublishPackage(string sourcePath, string packageDirectoryName)
		{
			PublishPackage(sourcePath, null, packageDirectoryName, null);
		}

		/// <summary>
		/// Publishes a cab that is already signed: its signature is checked and it is expanded into
		/// the package folder, with no cab creation or signing here. Argument errors are raised
		/// before the try block, so they never delete a package folder.
		/// </summary>
		public void PublishSignedPackage(string sourceCabFile, string packageDirectoryName)
		{
			_filesProcessed = 0;
			_sizeForProcessedFiles = 0;
			_totalFileCount = 0;
			_totalSizeForFiles = 0;
			// This path needs content, so metadata-only publishes and packages without installable
			// items are refused.
			if (MetadataOnly || !_hasInstallableItem)
			{
				throw new InvalidOperationException(Resources.ContentAndMetadataOnlyTrue);
			}
			if (string.IsNullOrWhiteSpace(sourceCabFile))
			{
				throw new ArgumentNullException("sourceCabFile");
			}
			if (!File.Exists(sourceCabFile))
			{
				throw new FileNotFoundException(sourceCabFile);
			}
			if (!string.IsNullOrWhiteSpace(packageDirectoryName) && !CheckPackageDirectoryName(packageDirectoryName))
			{
				throw new ArgumentException("The custom package directory name was invalid, value: " +
				                            packageDirectoryName);
			}
			_cancelRequestedEvent.Reset();
			try
			{
				VerifyPackageRulesAndState();
				// Expands the cab to the temp folder with the callback in count mode, only to fill
				// the totals used for expansion progress.
				InitializeSizeInformationFromPackageCab(sourceCabFile);
				CreatePackageDirectory(packageDirectoryName);
				ExpandPackageCabFile(sourceCabFile);
				VerifyAndPublishPackage(false);
			}
			catch (Exception ex)
			{
				if (ex.IsCritical())
				{
					throw;
				}
				if (ex is PackagePublisherOperationCanceledException)
				{
					Trace.Out().Information("Operation was canceled by the User");
				}
				else
				{
					Trace.Out().Error("Operation Failed with Error: {0}", ex.Message);
				}
				try
				{
					if (Directory.Exists(_fullPackagePath))
					{
						Directory.Delete(_fullPackagePath, true);
					}
				}
				catch (Exception ex2)
				{
					Trace.Out().Warning("Failed to clean up the package directory after cancel/error. Details: {0}", ex2.Message);
				}
				throw;
			}
		}

		/// <summary>
		/// Runs the checks (cached after the first success), sets the revision number, gathers
		/// sizes and sync data, builds the update XML from a temporary package file, copies content
		/// into WSUSContent, creates missing categories and imports the update. isRevision is
		/// passed on so that cab signatures are not re-checked when an existing package is revised.
		/// </summary>
		public void VerifyAndPublishPackage(bool isRevision)
		{
			VerifyPackageRulesAndState();
			VerifyUsp();
			VerifyMetadataOnlyPublishValid();
			_usp.MetadataOnly = MetadataOnly;
			var title = _usp.Title;
			Trace.Out().Information("Beginning Publishing of Package '{0}'", title);
			OnProgressChanged(PublishingProcessProgressStep.PublishingObjectProgressStep, title, 0, 1);
			long sizeToStore = 0;
			var hadPreviousRevision = false;
			// Zero means the database has no revision of this package yet.
			var revisionNumber = _adminDataAccess.ExecuteSPGetLatestRevisionNumberForUpdate(_packageId);
			if (revisionNumber == 0)
			{
				// New package: the package's own revision is kept, with 0 raised to 1. Example: 0
				// gives 1, 5 stays 5.
				revisionNumber = _usp.RevisionNumber == 0 ? 1 : _usp.RevisionNumber;
			}
			else
			{
				hadPreviousRevision = true;
				// Existing package: the result must be above the stored revision. Example: stored
				// 3 with package 2 gives 4; stored 3 with package 7 keeps 7.
				revisionNumber = _usp.RevisionNumber <= revisionNumber ? revisionNumber + 1 : _usp.RevisionNumber;
			}
			_usp.RevisionNumber = revisionNumber;
			// sizeToStore is summed by reference for metadata-only items, assigned from the cab
			// sizes for content, and left at 0 when there are no installable items.
			var serverSyncUrlDataArray = GetServerSyncUrlData(hadPreviousRevision, ref sizeToStore, isRevision);
			_usp.PublisherId = _updateServerConfiguration.ServerId;
			// Minimum and maximum download sizes are both the total of all files.
			_usp.MinDownloadSize = sizeToStore;
			_usp.MaxDownloadSize = sizeToStore;
			// The temporary package file is named after the package id in the temp folder and
			// deleted in the finally block below.
			var tempFileName = string.Format(CultureInfo.InvariantCulture, "{0}.usp.tmp", _packageId);
			var tempFullPath = Path.Combine(Path.GetTempPath(), tempFileName);
			string uspXml;
			string susXml;
			try
			{
				// Saving checks the schema; a validation failure is logged and rethrown.
				_usp.SaveAsUpdateServicesPackage(tempFullPath);
			}
			catch (XmlSchemaValidationException ex)
			{
				Trace.Out().Error("Failed to save temporary USP during Publishing, Schema Validation Failed: {0}",
					ex.Message);
				throw;
			}
			try
			{
				// Reloading the saved file gives an object into which package-level applicability
				// rules are merged before the XSLT runs.
				var uspServicesPackageWithServerInformation = GetUpdateServicesPackageWithServerInformation(tempFullPath);
				// GetSusXml deletes this second temporary file itself, in its own finally block.
				var additionalCatalogInformation = Path.GetTempFileName();
				try
				{
					uspServicesPackageWithServerInformation.SaveAsUpdateServicesPackage(additionalCatalogInformation);
				}
				catch (XmlSchemaValidationException ex2)
				{
					Trace.Out().Error("Failed to save temporary USP during Publishing (perItem), Schema Validation Failed: {0}", ex2.Message);
					throw;
				}
				susXml = GetSusXml(additionalCatalogInformation);
				// uspXml is read from tempFullPath here, so this call must come before the finally
				// block deletes that file.
				var updateXml = GetUpdateXml(susXml, tempFullPath, out uspXml);
				susXml = updateXml;
			}
			finally
			{
				File.Delete(tempFullPath);
			}
			// Does nothing for metadata-only publishes; for content it places each cab in
			// WSUSContent under its digest name before the import refers to it.
			CopyInstallableItems();
			// ProductCategoryUpdateIds and ProductNames are paired by index;
			// ProcessVendorAndProductNames appends one id per product name in the same order.
			// PublisherId was set above, and ConstructCategoryXml writes it into each category.
			for (var i = 0; i < _usp.ProductCategoryUpdateIds.Count; i++)
			{
				VerifyAndImportCategory(_usp.ProductCategoryUpdateIds[i], _usp.ProductNames[i], _companyCategoryUpdateId);
			}

			// Up to three tries, retrying only on SqlException, with waits of 1 s and then 2 s;
			// the third failure is rethrown.
			for (var i = 1; i <= 3; i++)
			{
				try
				{
					_adminDataAccess.ImportUpdateForPublishing(susXml, uspXml, serverSyncUrlDataArray, MetadataOnly);
					break;
				}
				catch (SqlException ex3)
				{
					Trace.Out().Error(ex3);
					Trace.Out().Warning("ImportUpdateForPublishing retry: {0} ", i);
					Thread.Sleep(i * 1000);
					if (i == 3)
					{
						throw;
					}
				}
			}
			Trace.Out().Information("Completed Publishing of Package '{0}'", title);
			OnProgressChanged(PublishingProcessProgressStep.PublishingObjectProgressStep, _usp.Title, 1, 1);
		}

		/// <summary>
		/// Re-signs the cabs of an already published content package: the server's folder name and
		/// file list are loaded first, so signing finds the cabs, and then the package is published
		/// again.
		/// </summary>
		internal void ResignPackage(string httpTimeStamp)
		{
			if (MetadataOnly || !_hasInstallableItem)
			{
				throw new InvalidOperationException(Resources.ContentAndMetadataOnlyTrue);
			}
			VerifyPackageRulesAndState();
			LoadServerSpecificProperties();
			SignPackageCab(httpTimeStamp);
			VerifyAndPublishPackage(false);
		}

		/// <summary>
		/// Loads the server's folder name and file entries, then republishes with isRevision true,
		/// which skips cab signature checks while sizes and hashes are recomputed.
		/// </summary>
		internal void RevisePackage()
		{
			try
			{
				VerifyPackageRulesAndState();
				LoadServerSpecificProperties();
				VerifyAndPublishPackage(true);
			}
			catch (SqlException ex)
			{
				Trace.Out().Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Accepts a single folder name only: invalid file name characters and any dot are
		/// rejected. Example: "Pkg" passes, while "v1.2" and ".." fail.
		/// </summary>
		private static bool CheckPackageDirectoryName(string packageDirectoryName)
		{
			return packageDirectoryName.IndexOfAny(InvalidFileNameChars) == -1 &&
			       packageDirectoryName.IndexOfAny(DotCharArray) == -1;
		}

		/// <summary>
		/// The resulting string is used as the content file name, and its characters 38 and 39
		/// choose the WSUSContent subfolder.
		/// </summary>
		private static string ConvertBase64StringToFileDigest(string base64Digest)
		{
			Argument.NotNull(base64Digest, "base64Digest");
			return
				CommonDataAccess.FileDigestToString(Convert.FromBase64String(base64Digest));
		}

		private static string GetBasePackagePath(string localContentCachePath, string serverName)
		{
			return
				Path.Combine(GetContentServerUncPath(localContentCachePath, serverName), "UpdateServicesPackages");
		}

		/// <summary>
		/// A local cache path (no leading \\) gives \\serverName, so "D:\Wsus\Content" on server
		/// "srv" gives "\\srv". A UNC path gives its parent, so "\\srv\share\content" gives
		/// "\\srv\share". A UNC path without a parent throws.
		/// </summary>
		private static string GetContentServerUncPath(string localContentCachePath, string serverName)
		{
			if (!localContentCachePath.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase))
			{
				return @"\\" + serverName;
			}
			var directoryInfo = new DirectoryInfo(localContentCachePath);
			if (directoryInfo.Parent != null)
			{
				return directoryInfo.Parent.FullName;
			}
			throw new InvalidDataException(
				string.Format(CultureInfo.InvariantCulture,
					"The WSUS LocalContentCachePath doesn't have a parent making the path invalid. {0}",
					localContentCachePath));
		}

		/// <summary>
		/// Runs the SDP-to-SUS XSLT (its path has environment variables expanded) over the given
		/// file and returns the output as a string without an XML declaration. Reading uses no
		/// XmlResolver, so no external resources are fetched. The input file is deleted even when
		/// the transform fails.
		/// </summary>
		private static string GetSusXml(string tempFileName)
		{
			string susXml;
			try
			{
				var xslCompiledTransform = new XslCompiledTransform();
				xslCompiledTransform.Load(Environment.ExpandEnvironmentVariables(Constants.SdpToSusXmlTransformFileName));
				var xmlReaderSettings = new XmlReaderSettings {XmlResolver = null};
				XPathDocument xPathDocument;
				using (var xmlReader = XmlReader.Create(tempFileName, xmlReaderSettings))
				{
					xPathDocument = new XPathDocument(xmlReader);
				}
				var settings = new XmlWriterSettings
				{
					Encoding = Encoding.UTF8,
					OmitXmlDeclaration = true
				};
				var stringBuilder = new StringBuilder();
				using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
				{
					xslCompiledTransform.Transform(xPathDocument, null, xmlWriter);
					xmlWriter.Flush();
				}
				susXml = stringBuilder.ToString();
			}
			finally
			{
				File.Delete(tempFileName);
			}
			return susXml;
		}

		/// <summary>
		/// Swaps the transform output's root start tag for a fixed upd:Update start tag that
		/// declares every namespace the update schemas use, optionally checks the result against
		/// those schemas, and returns the package file's text through uspXml.
		/// </summary>
		private static string GetUpdateXml(string susXml, string uspFullPath, out string uspXml)
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append(
				"<upd:Update xmlns=\"http://www.w3.org/2001/XMLSchema\" xmlns:upd=\"http://schemas.microsoft.com/msus/2002/12/Update\" xmlns:bt=\"http://schemas.microsoft.com/msus/2002/12/BaseTypes\" xmlns:lar=\"http://schemas.microsoft.com/msus/2002/12/LogicalApplicabilityRules\" xmlns:bar=\"http://schemas.microsoft.com/msus/2002/12/BaseApplicabilityRules\" xmlns:mspblob=\"http://www.microsoft.com/msi/patch_applicability.xsd\" xmlns:msiar=\"http://schemas.microsoft.com/msus/2002/12/MsiApplicabilityRules\" xmlns:msp=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/WindowsInstaller\" xmlns:cmd=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/CommandLineInstallation\" xmlns:psf=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/WindowsPatch\" xmlns:drv=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/WindowsDriver\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
			// Keeps everything after the first '>', which is the end of the root start tag because
			// the transform writes no XML declaration. Example: "<r a='1'><x/></upd:Update>"
			// becomes the fixed start tag plus "<x/></upd:Update>".
			stringBuilder.Append(susXml.Substring(susXml.IndexOf('>') + 1));
			var updateXml = stringBuilder.ToString();
			// Schema checking runs only when the DoXmlValidation app setting is "1"; without
			// SUSSchemaBasePath it is skipped with a warning.
			if (string.Equals(ConfigurationManager.AppSettings["DoXmlValidation"], "1",
				StringComparison.OrdinalIgnoreCase))
			{
				var schemaBasePath = ConfigurationManager.AppSettings["SUSSchemaBasePath"];
				if (schemaBasePath != null)
				{
					var xmlSchemaValidation = new XmlSchemaValidation();
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "Update.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "BaseTypes.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "LogicalApplicabilityRules.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "BaseApplicabilityRules.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "MsiApplicabilityRules.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "WindowsInstaller.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "patch_applicability.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "WindowsPatch.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "CommandLineInstallation.xsd"));
					xmlSchemaValidation.AddSchema(Path.Combine(schemaBasePath, "WindowsDriver.xsd"));
					using (var textReader = new StringReader(updateXml))
					{
						IList<XmlValidationError> validationErrors;
						// Each schema error is logged with its line and position, then the raw
						// transform output is logged, and the publish stops.
						if (!xmlSchemaValidation.ValidateSchema(textReader, out validationErrors))
						{
							foreach (var xmlValidationError in validationErrors)
							{
								var exception = xmlValidationError.Exception;
								Trace.Out().Error("SUSXmlValidationFailure - Line[{0}], Position[{1}], Message '{2}'",
									exception.LineNumber, exception.LinePosition, exception.Message);
							}
							Trace.Out().Error("SUS XML \r\n{0}", susXml);
							throw new XmlSchemaValidationException(Resources.GeneratedSusXmlIsInvalid);
						}
					}
				}
				else
				{
					Trace.Out().Warning("SUS XML Schema Validation Impossible due to SUSSchemaBasePath missing");
				}
			}
			using (var streamReader = new StreamReader(uspFullPath))
			{
				uspXml = streamReader.ReadToEnd();
			}
			return updateXml;
		}

		/// <summary>
		/// Always throws. The ids are joined with ", ", so ids A and B give "A, B", which goes into
		/// both the log and the exception message.
		/// </summary>
		private static void ProcessMissingBundledPackageGuids(IReadOnlyList<Guid> missingBundledPackageGuids)
		{
			var stringBuilder = new StringBuilder();
			for (var i = 0; i < missingBundledPackageGuids.Count; i++)
			{
				stringBuilder.Append(missingBundledPackageGuids[i]);
				if (i < missingBundledPackageGuids.Count - 1)
				{
					stringBuilder.Append(", ");
				}
			}
			Trace.Out()
				.Error(
					"The package references the following Bundled Packages that are missing from the WSUS Server. \r\n{0}",
					stringBuilder);
			throw new WsusObjectNotFoundException(
				string.Format(CultureInfo.CurrentCulture,
					"Cannot publish package, the following Bundled Packages haven't been published yet: {0}",
					stringBuilder));
		}

		/// <summary>
		/// Any non-critical validation failure is logged with its details and turned into
		/// InvalidOperationException with the invalid package message.
		/// </summary>
		private static void ValidateUpdateContainerTitleString(string paramName, string value)
		{
			try
			{
				StringValidation.ValidateUpdateContainerTitleString(paramName, value);
			}
			catch (Exception ex)
			{
				if (ex.IsCritical())
				{
					throw;
				}
				Trace.Out().Error("{0} is invalid. Details: {1}", paramName, ex);
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
		}

		/// <summary>
		/// Returns the helper's SHA-1 hash of the file as base64; it becomes the file's Digest and,
		/// decoded, its content file name.
		/// </summary>
		private string ComputeCrcHashAsBase64String(string fileName)
		{
			Argument.NotNull(fileName, "fileName");
			return Convert.ToBase64String(_fileSystemHelper.GetSHA1HashForFile(fileName));
		}

		/// <summary>
		/// Returns the base64 SHA-256 hash only when ProductVersion.Version is at least the
		/// Version3_2_7600_256 constant; otherwise null, and the AdditionalDigest value set from it
		/// is null.
		/// </summary>
		private string ComputeSha256CrcHashAsBase64String(string fileName)
		{
			Argument.NotNull(fileName, "fileName");
			if (ProductVersion.Version >= Version3_2_7600_256)
			{
				return GetBase64Shas256HashForFile(fileName);
			}
			Trace.Out().Verbose("AdditionalDigest SHA256 IS NOT Supported");
			return null;
		}

		/// <summary>
		/// Builds category update XML from one of two templates. With a parent it is a Product
		/// category that prohibits subcategories and names the parent in an AtLeastOne IsCategory
		/// prerequisite; without one it is a Company category that prohibits updates and has no
		/// relationships. The id, creation time, publisher id, title and parent id are then written
		/// into the template.
		/// </summary>
		private string ConstructCategoryXml(Guid updateId, string title, Guid parentCategoryUpdateId)
		{
			var xmlDocument = new XmlDocument {XmlResolver = null};
			using (var stringReader = new StringReader(parentCategoryUpdateId != Guid.Empty
				? "\r\n<upd:Update xmlns:cat=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" xmlns:bar=\"http://schemas.microsoft.com/msus/2002/12/BaseApplicabilityRules\" xmlns:upd=\"http://schemas.microsoft.com/msus/2002/12/Update\" xmlns:lar=\"http://schemas.microsoft.com/msus/2002/12/LogicalApplicabilityRules\">\r\n    <upd:UpdateIdentity UpdateID=\"00000000-0000-0000-0000-000000000000\" RevisionNumber=\"1\" />\r\n    <upd:Properties DefaultPropertiesLanguage=\"en\" UpdateType=\"Category\" ExplicitlyDeployable=\"false\" IsPublic=\"true\" Handler=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" PublicationState=\"Published\" CreationDate=\"2000-01-01T00:00:01.000Z\" PublisherID=\"00000000-0000-0000-0000-000000000000\" IsLocallyPublished=\"true\"></upd:Properties>\r\n    <upd:LocalizedPropertiesCollection><upd:LocalizedProperties><upd:Language>en</upd:Language><upd:Title>TempTitle</upd:Title></upd:LocalizedProperties></upd:LocalizedPropertiesCollection>\r\n    <upd:Relationships><upd:Prerequisites><upd:AtLeastOne IsCategory=\"true\"><upd:UpdateIdentity UpdateID=\"00000000-0000-0000-0000-000000000000\" /></upd:AtLeastOne></upd:Prerequisites></upd:Relationships>\r\n    <upd:ApplicabilityRules><upd:IsInstalled><lar:True /></upd:IsInstalled></upd:ApplicabilityRules>\r\n    <upd:HandlerSpecificData xsi:type=\"cat:Category\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:pub=\"http://schemas.microsoft.com/msus/2002/12/Publishing\">\r\n        <cat:CategoryInformation CategoryType=\"Product\" ProhibitsSubcategories=\"true\" ProhibitsUpdates=\"false\" xmlns:cat=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" />\r\n    </upd:HandlerSpecificData>\r\n</upd:Update>"
				: "\r\n<upd:Update xmlns:cat=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" xmlns:bar=\"http://schemas.microsoft.com/msus/2002/12/BaseApplicabilityRules\" xmlns:upd=\"http://schemas.microsoft.com/msus/2002/12/Update\" xmlns:lar=\"http://schemas.microsoft.com/msus/2002/12/LogicalApplicabilityRules\">\r\n    <upd:UpdateIdentity UpdateID=\"00000000-0000-0000-0000-000000000000\" RevisionNumber=\"1\" />\r\n    <upd:Properties DefaultPropertiesLanguage=\"en\" UpdateType=\"Category\" ExplicitlyDeployable=\"false\" IsPublic=\"true\" Handler=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" PublicationState=\"Published\" CreationDate=\"2000-01-01T00:00:01.000Z\" PublisherID=\"00000000-0000-0000-0000-000000000000\" IsLocallyPublished=\"true\"></upd:Properties>\r\n    <upd:LocalizedPropertiesCollection><upd:LocalizedProperties><upd:Language>en</upd:Language><upd:Title>TempTitle</upd:Title></upd:LocalizedProperties></upd:LocalizedPropertiesCollection>\r\n    <upd:ApplicabilityRules><upd:IsInstalled><lar:True /></upd:IsInstalled></upd:ApplicabilityRules>\r\n    <upd:HandlerSpecificData xsi:type=\"cat:Category\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:pub=\"http://schemas.microsoft.com/msus/2002/12/Publishing\">\r\n        <cat:CategoryInformation CategoryType=\"Company\" ProhibitsSubcategories=\"false\" ProhibitsUpdates=\"true\" xmlns:cat=\"http://schemas.microsoft.com/msus/2002/12/UpdateHandlers/Category\" />\r\n    </upd:HandlerSpecificData>\r\n</upd:Update>"))
			{
				var xmlReaderSettings = new XmlReaderSettings {XmlResolver = null};
				using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
				{
					xmlDocument.Load(xmlReader);
				}
			}
			// Each XPath below takes its first match in document order and throws
			// InvalidDataException when nothing matches.
			var xPathNavigator = ((IXPathNavigable)xmlDocument).CreateNavigator();
			var xmlNamespaceManager = new XmlNamespaceManager(xPathNavigator.NameTable);
			xmlNamespaceManager.AddNamespace("upd", "http://schemas.microsoft.com/msus/2002/12/Update");
			var updateIdNodes =
				xPathNavigator.Select("//upd:Update//upd:UpdateIdentity//@UpdateID", xmlNamespaceManager);
			if (updateIdNodes.Count == 0)
			{
				throw new InvalidDataException(Resources.CategoryXmlUpdateId);
			}
			// The update's own UpdateIdentity comes before the Relationships one, so the first
			// match is the update's id and not the parent's.
			updateIdNodes.MoveNext();
			updateIdNodes.Current.SetValue(updateId.ToString());
			var creationDateNodes =
				xPathNavigator.Select("//upd:Update//upd:Properties//@CreationDate", xmlNamespaceManager);
			if (creationDateNodes.Count == 0)
			{
				throw new InvalidDataException(Resources.CategoryXmlCreationDate);
			}
			creationDateNodes.MoveNext();
			// Creation time is the current UTC time in millisecond ISO form with a trailing Z.
			creationDateNodes.Current.SetValue(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture));
			var publisherIdNodes =
				xPathNavigator.Select("//upd:Update//upd:Properties//@PublisherID", xmlNamespaceManager);
			if (publisherIdNodes.Count == 0)
			{
				throw new InvalidDataException(Resources.CategoryXmlPublisherId);
			}
			publisherIdNodes.MoveNext();
			// Reads the PublisherId that VerifyAndPublishPackage sets before it creates
			// categories.
			publisherIdNodes.Current.SetValue(_usp.PublisherId.ToString());
			var titleNodes = xPathNavigator.Select(
				"//upd:Update//upd:LocalizedPropertiesCollection//upd:LocalizedProperties//upd:Title",
				xmlNamespaceManager);
			if (titleNodes.Count == 0)
			{
				throw new InvalidDataException(Resources.CategoryXmlTitle);
			}
			titleNodes.MoveNext();
			titleNodes.Current.SetValue(title);
			if (parentCategoryUpdateId != Guid.Empty)
			{
				var parentUpdateIdNodes =
					xPathNavigator.Select("//upd:Update//upd:Relationships//upd:AtLeastOne//upd:UpdateIdentity//@UpdateID",
						xmlNamespaceManager);
				if (parentUpdateIdNodes.Count == 0)
				{
					throw new InvalidDataException(Resources.CategoryXmlRelationshipsUpdateId);
				}
				parentUpdateIdNodes.MoveNext();
				parentUpdateIdNodes.Current.SetValue(parentCategoryUpdateId.ToString());
			}
			return xmlDocument.InnerXml;
		}

		/// <summary>
		/// Copies sourceRoot\relativePath into destinationRoot\relativePath recursively, with a
		/// cancel poll before each file and each subfolder. Each recursive call passes the current
		/// folders as the new roots and the subfolder name as the relative path.
		/// </summary>
		private void CopyFilesWithProgress(string sourceRoot, string destinationRoot, string relativePath)
		{
			Argument.NotNull(sourceRoot, "sourceRoot");
			Argument.NotNull(destinationRoot, "destinationRoot");
			if (!Directory.Exists(sourceRoot))
			{
				throw new DirectoryNotFoundException(sourceRoot);
			}
			if (!Directory.Exists(destinationRoot))
			{
				throw new DirectoryNotFoundException(destinationRoot);
			}
			if (string.IsNullOrWhiteSpace(relativePath))
			{
				relativePath = "";
			}
			// Stops Path.Combine from treating the relative part as rooted; without it "\sub"
			// would replace the root instead of being appended.
			relativePath = relativePath.TrimStart('\\');
			var sourcePath = Path.Combine(sourceRoot, relativePath);
			var destinationPath = Path.Combine(destinationRoot, relativePath);
			// The destination is created before any recursion, so the Directory.Exists check in
			// each nested call passes.
			_fileSystemHelper.CreateDirectory(destinationPath);
			var directoryInfo = new DirectoryInfo(sourcePath);
			var files = directoryInfo.GetFiles();
			foreach (var fileInfo in files)
			{
				if (_cancelRequestedEvent.WaitOne(0, false))
				{
					throw new PackagePublisherOperationCanceledException("CopyPackageFiles");
				}
				_fileSystemHelper.CopyFile(fileInfo.FullName, Path.Combine(destinationPath, fileInfo.Name), true);
				// Counts across both source roots, since CopyPackageFiles resets it only once;
				// progress is measured against the size scan's file count.
				_filesProcessed++;
				var name = fileInfo.Name;
				var filesProcessed = _filesProcessed;
				var totalFileCount = _totalFileCount;
				Trace.Out().Verbose("Copied File '{0}' [{1}/{2}]", name, filesProcessed, totalFileCount);
				OnProgressChanged(PublishingProcessProgressStep.PublishingFilesCopyProgressStep, name, filesProcessed,
					totalFileCount);
			}
			var directories = directoryInfo.GetDirectories();
			foreach (var subdirectory in directories)
			{
				if (_cancelRequestedEvent.WaitOne(0, false))
				{
					throw new PackagePublisherOperationCanceledException("CopyPackageFiles");
				}
				CopyFilesWithProgress(sourcePath, destinationPath, subdirectory.Name);
			}
		}

		/// <summary>
		/// For each registered cab "{itemId}_{n}.cab" in the package folder, the file goes into
		/// WSUSContent\&lt;two digest characters&gt;\&lt;digest&gt;.cab. Files already there are
		/// not copied again, so identical content is kept once. Metadata-only and item-less
		/// packages skip this.
		/// </summary>
		private void CopyInstallableItems()
		{
			if (MetadataOnly || !_hasInstallableItem)
			{
				return;
			}
			var contentRoot = Path.Combine(GetContentServerUncPath(), "WSUSContent");
			foreach (var installableItem in _installableItemList)
			{
				var files = new InstallableItemWithServerInformation(installableItem).ServerSpecificFilesInformation;
				for (var i = 0; i < files.Count; i++)
				{
					// Files are numbered from 1, so index 0 is "{itemId}_1.cab", matching the
					// names CreatePackageCab and ExpandPackageCabFile register.
					var fileName = $"{installableItem.Id}_{i + 1}.cab";
					var sourceFileName = Path.Combine(_fullPackagePath, fileName);
					var fileDigest = ConvertBase64StringToFileDigest(files[i].Digest);
					var digestFolder = Path.Combine(contentRoot, fileDigest.Substring(38, 2));
					if (!Directory.Exists(digestFolder))
					{
						_fileSystemHelper.CreateDirectory(digestFolder);
					}
					var contentFile = Path.Combine(digestFolder, fileDigest + ".cab");
					if (!File.Exists(contentFile))
					{
						_fileSystemHelper.CopyFile(sourceFileName, contentFile, true);
					}
				}
			}
		}

		/// <summary>
		/// Copies the source and then the additional source into the first item's folder;
		/// VerifyInstallableItems requires exactly one item for content packages. _filesProcessed
		/// is reset here but not the totals, which the size scan has just set.
		/// </summary>
		private void CopyPackageFiles(string sourcePath, string additionalSourcePath)
		{
			if (_usp == null)
			{
				Trace.Out().Error("Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
			if (_installableItemList == null || _installableItemList.Count == 0)
			{
				Trace.Out().Error("Failed, no InstallableItems present in SDP");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
			_filesProcessed = 0;
			var path = Path.Combine(_fullPackagePath, _installableItemList[0].Id.ToString());
			CopyFilesWithProgress(sourcePath, path, null);
			if (!string.IsNullOrWhiteSpace(additionalSourcePath))
			{
				CopyFilesWithProgress(additionalSourcePath, path, null);
			}
		}

		/// <summary>
		/// Builds each item's folder into cab files capped at the configured size, then registers
		/// one file entry per cabinet through the server-information wrapper. Signing, sizing and
		/// content copy later iterate over those entries.
		/// </summary>
		private void CreatePackageCab()
		{
			if (_usp == null)
			{
				Trace.Out().Error("Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
			if (_installableItemList == null || _installableItemList.Count == 0)
			{
				Trace.Out().Error("Failed, no InstallableItems present in SDP");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
			var numberOfCabinets = 0;
			// LocalPublishingMaxCabSize is in megabytes and is converted to bytes; a value of 100
			// gives 104857600.
			var maxCabinetSize = (uint) (_updateServerConfiguration.LocalPublishingMaxCabSize*1024*1024);
			_filesProcessed = 0;
			_sizeForProcessedFiles = 0;
			Trace.Out().Information("Creating the cab file");
			// Set before the helper runs so that the callback adds each reported byte count to
			// _sizeForProcessedFiles.
			_progressStep = PublishingProcessProgressStep.PublishingCabProgressStep;
			foreach (var sourceInstallableItem in _installableItemList)
			{
				if (_cancelRequestedEvent.WaitOne(0, false))
				{
					throw new PackagePublisherOperationCanceledException("CreatePackageCab");
				}
				var itemId = sourceInstallableItem.Id.ToString();
				var cabName = string.Format(CultureInfo.InvariantCulture, "{0}.cab", itemId);
				var cabFileName = Path.Combine(_fullPackagePath, cabName);
				var sourceDirectory = Path.Combine(_fullPackagePath, itemId);
				var result = _fileSystemHelper.CreateCabFromDirectory(cabFileName, sourceDirectory,
					PublishingCabCallback, maxCabinetSize, ref numberOfCabinets);
				// A non-zero result or zero cabinets is a failure; the result code appears in the
				// message.
				if (result != 0u || numberOfCabinets == 0)
				{
					throw new InvalidOperationException("Failed to create cab; error was: " +
					                                    result.ToString(CultureInfo.InvariantCulture));
				}
				if (_cancelRequestedEvent.WaitOne(0, false))
				{
					throw new PackagePublisherOperationCanceledException("CreatePackageCab");
				}
				var installableItemWithServerInformation = new InstallableItemWithServerInformation(
					sourceInstallableItem);
				// Example: three cabinets for item X register "X_1.cab", "X_2.cab" and "X_3.cab".
				for (var i = 0; i < numberOfCabinets; i++)
				{
					var fileForInstallableItem = new FileForInstallableItem
					{
						FileName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}.cab", itemId, i + 1)
					};
					installableItemWithServerInformation.ServerSpecificFilesInformation.Add(fileForInstallableItem);
				}
			}
		}

		/// <summary>
		/// A non-blank custom name replaces both the folder name and the full path; otherwise the
		/// name from loading (package id or server folder) is kept. The package folder gets one
		/// subfolder per item, and each item records "folder\itemId" as its installation point,
		/// which LoadServerSpecificProperties later splits again.
		/// </summary>
		private void CreatePackageDirectory(string customDirectoryName)
		{
			if (_usp == null)
			{
				Trace.Out().Error("Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
			if (_installableItemList == null || _installableItemList.Count == 0)
			{
				Trace.Out().Error("Failed, no InstallableItems present in SDP");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
			if (!string.IsNullOrWhiteSpace(customDirectoryName))
			{
				_tmpInstallableItemDir = customDirectoryName;
				_fullPackagePath = Path.Combine(_basePackagePath, _tmpInstallableItemDir);
			}
			var tmpInstallableItemDir = _tmpInstallableItemDir;
			Trace.Out().Verbose("CreatePackageDirectory(): Beginning Creating of Directory '{0}'", tmpInstallableItemDir);
			OnProgressChanged(PublishingProcessProgressStep.CreatingPublishingDirectoryProgressStep, tmpInstallableItemDir, 0, 1);
			FileSystemUtilities.CreateDirectory(_fullPackagePath);
			foreach (var installableItem in _installableItemList)
			{
				var itemId = installableItem.Id.ToString();
				var directoryToCreate = Path.Combine(_fullPackagePath, itemId);
				FileSystemUtilities.CreateDirectory(directoryToCreate);
				new InstallableItemWithServerInformation(installableItem).InstallationPointDirectory =
					Path.Combine(_tmpInstallableItemDir, itemId);
			}
			Trace.Out().Verbose("Completed Creating of Directory '{0}'", tmpInstallableItemDir);
			OnProgressChanged(PublishingProcessProgressStep.CreatingPublishingDirectoryProgressStep, _tmpInstallableItemDir, 1, 1);
		}

		/// <summary>
		/// The SDP is parsed and saved to a temp file, which is then loaded as the
		/// server-information package; the finally block deletes the temp file even after the
		/// return.
		/// </summary>
		private void CreateUsp(string sdpFile)
		{
			var tempFileName = Path.GetTempFileName();
			try
			{
				new SoftwareDistributionPackage(sdpFile).Save(tempFileName);
				try
				{
					_usp = new UpdateServicesPackageWithServerInformation(tempFileName);
					return;
				}
				catch (XmlSchemaValidationException ex)
				{
					Trace.Out().Error("Failed to load SDP, Schema Validation Failed: {0}", ex.Message);
					throw;
				}
			}
			finally
			{
				File.Delete(tempFileName);
			}
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				_cancelRequestedEvent.Close();
			}
		}

		/// <summary>
		/// Finds SignCabFileEx by reflection on the helper's runtime type and throws when it is
		/// missing. It is called with the path, the timestamp value, and a flag that is true when
		/// the timestamp is null or empty; the uint it returns is 0 on success, as the callers read
		/// it.
		/// </summary>
		private uint DualSignCabFile(string filePath, string httpTimeStamp)
		{
			var methodInfo = _fileSystemHelper.GetType().GetMethod("SignCabFileEx");
			if (methodInfo == null)
			{
				Trace.Out().Verbose(Resources.SignCabFileExIsNotAvailableInThisVersion);
				throw new InvalidOperationException(Resources.SignCabFileExIsNotAvailableInThisVersion);
			}
			var args = new object[3];
			args[0] = filePath;
			args[1] = httpTimeStamp;
			args[2] = string.IsNullOrEmpty(httpTimeStamp);
			return (uint)methodInfo.Invoke(_fileSystemHelper, args);
		}

		/// <summary>
		/// Checks the cab's signature, copies it into the package folder as "{firstItemId}_1.cab"
		/// unless that file exists, expands it into the first item's folder with the callback in
		/// expansion mode, and registers that cab as the item's only new file entry. Cancel is
		/// polled between these steps.
		/// </summary>
		private void ExpandPackageCabFile(string sourceCabFile)
		{
			if (_installableItemList == null || _installableItemList.Count == 0)
			{
				Trace.Out().Error("ExpandPackageCabFile(): Failed, no InstallableItems present in SDP");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
			if (!File.Exists(sourceCabFile))
			{
				throw new FileNotFoundException(sourceCabFile);
			}
			if (!_fileSystemHelper.CheckCertificateSignature(sourceCabFile, true))
			{
				Trace.Out().Error("Failed to Verify Signature for file: {0}", sourceCabFile);
				throw new InvalidOperationException("Verification of file signature failed for file: " + sourceCabFile);
			}
			var cabName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}.cab", _installableItemList[0].Id, "1");
			var targetPath = Path.Combine(_fullPackagePath, cabName);
			Trace.Out().Information("Beginning Copy of Cab '{0}'", sourceCabFile);
			OnProgressChanged(PublishingProcessProgressStep.PublishingFilesCopyProgressStep, sourceCabFile, 0, 1);
			if (_cancelRequestedEvent.WaitOne(0, false))
			{
				throw new PackagePublisherOperationCanceledException("ExpandPackageCabFile");
			}
			if (!File.Exists(targetPath))
			{
				_fileSystemHelper.CopyFile(sourceCabFile, targetPath, true);
			}
			Trace.Out().Information("ExpandPackageCabFile(): Completed Copy of Cab '{0}'", sourceCabFile);
			OnProgressChanged(PublishingProcessProgressStep.PublishingFilesCopyProgressStep, sourceCabFile, 1, 1);
			if (_cancelRequestedEvent.WaitOne(0, false))
			{
				throw new PackagePublisherOperationCanceledException("ExpandPackageCabFile");
			}
			targetPath = Path.Combine(_fullPackagePath, _installableItemList[0].Id.ToString());
			Trace.Out().Information("Expanding the cab");
			// Expansion mode makes the callback add to _sizeForProcessedFiles and _filesProcessed,
			// measured against totals from InitializeSizeInformationFromPackageCab.
			_progressStep = PublishingProcessProgressStep.ExpandingCabToTargetDirectory;
			_fileSystemHelper.ExpandCabinetToDirectory(sourceCabFile, targetPath, PublishingCabCallback, false);
			if (_cancelRequestedEvent.WaitOne(0, false))
			{
				throw new PackagePublisherOperationCanceledException("ExpandPackageCabFile");
			}
			var serverInformation = new InstallableItemWithServerInformation(_installableItemList[0]);
			var fileForInstallableItem = new FileForInstallableItem {FileName = cabName};
			serverInformation.ServerSpecificFilesInformation.Add(fileForInstallableItem);
		}

		private string GetBase64Shas256HashForFile(string fileName)
		{
			Trace.Out().Verbose("AdditionalDigest SHA256 IS Supported");
			return Convert.ToBase64String(_fileSystemHelper.GetSHA256HashForFile(fileName));
		}

		private string GetContentServerUncPath()
		{
			return GetContentServerUncPath(_updateServerConfiguration.LocalContentCachePath,
				_updateServer.Name);
		}

		/// <summary>
		/// Returns null except for a metadata-only publish with installable items, which gets one
		/// ServerSyncUrlData per item holding the decoded digest and the origin URL. For content
		/// publishes, size is recomputed from the cabs on disk.
		/// </summary>
		private ServerSyncUrlData[] GetServerSyncUrlData(bool hadPreviousRevision, ref long size, bool isRevision)
		{
			ServerSyncUrlData[] serverSyncUrls = null;
			if (_hasInstallableItem)
			{
				if (MetadataOnly)
				{
					serverSyncUrls = new ServerSyncUrlData[_installableItemList.Count];
					for (var i = 0; i < _installableItemList.Count; i++)
					{
						var originalSourceFile = _installableItemList[i].OriginalSourceFile;
						var fileForInstallableItem = new FileForInstallableItem
						{
							Size = originalSourceFile.Size,
							Modified = originalSourceFile.Modified,
							FileName = originalSourceFile.FileName,
							Digest = originalSourceFile.Digest
						};
						var serverSyncUrlData = new ServerSyncUrlData
						{
							FileDigest = Convert.FromBase64String(originalSourceFile.Digest),
							MUUrl = originalSourceFile.OriginUri.ToString()
						};
						serverSyncUrls[i] = serverSyncUrlData;
						// Sizes add up over items; the caller starts at 0, so items of 10 and 20
						// bytes give 30.
						size += fileForInstallableItem.Size;
						// File entries are added only on a first publish; a package with an
						// earlier revision gets no new entries here.
						if (!hadPreviousRevision)
						{
							new InstallableItemWithServerInformation(_installableItemList[i])
								.ServerSpecificFilesInformation.Add(fileForInstallableItem);
						}
					}
				}
				else
				{
					size = GetTotalSizeOfAllInstallableItem(isRevision);
				}
			}
			return serverSyncUrls;
		}

		/// <summary>
		/// For each registered cab, checks its signature unless revising, then writes size, UTC
		/// modified time, the SHA-1 digest and, when the file type has an AdditionalDigest
		/// property, the SHA-256 digest into the entry. The returned total is the sum of all cab
		/// sizes.
		/// </summary>
		private long GetTotalSizeOfAllInstallableItem(bool isRevision)
		{
			long totalSize = 0;
			foreach (var installableItem in _installableItemList)
			{
				var files = new InstallableItemWithServerInformation(installableItem).ServerSpecificFilesInformation;
				for (var i = 0; i < files.Count; i++)
				{
					var filename = string.Format(CultureInfo.InvariantCulture, "{0}_{1}.cab", installableItem.Id, i + 1);
					var filePath = Path.Combine(_fullPackagePath, filename);
					if (!isRevision && !_fileSystemHelper.CheckCertificateSignature(filePath, true))
					{
						Trace.Out().Error("GetTotalSizeOfAllInstallableItem(): Failed to Verify Signature for file: {0}",
							filePath);
						throw new InvalidOperationException("Verification of file signature failed for file: " + filePath);
					}
					var fileInfo = _fileSystemHelper.GetFileInfo(filePath);
					var fileForInstallableItem = files[i];
					fileForInstallableItem.Size = fileInfo.Length;
					totalSize += fileForInstallableItem.Size;
					fileForInstallableItem.Modified = fileInfo.LastWriteTime.ToUniversalTime();
					// Only the first cab of a Windows Installer patch item is renamed after the
					// patch: "fix.msp" gives "fix.cab". The name comes from the item's patch file
					// name, or else from the original source file name, and having neither is an
					// error.
					if (i == 0)
					{
						var windowsInstallerPatchItem = installableItem as WindowsInstallerPatchItem;
						if (windowsInstallerPatchItem != null)
						{
							var patchFileName = windowsInstallerPatchItem.WindowsInstallerPatchFileName;
							if (string.IsNullOrWhiteSpace(patchFileName))
							{
								var originalSourceFile = installableItem.OriginalSourceFile;
								if (string.IsNullOrWhiteSpace(originalSourceFile.FileName))
								{
									Trace.Out()
										.Error(
											"Invalid SDP, WindowsInstallerPatchItem must specify MspFileName or SDP must specify OriginFile");
									throw new InvalidOperationException(Resources.InvalidSdpXml);
								}
								patchFileName = originalSourceFile.FileName;
							}
							fileForInstallableItem.FileName = string.Format(CultureInfo.InvariantCulture, "{0}.cab",
								Path.GetFileNameWithoutExtension(patchFileName));
						}
					}
					fileForInstallableItem.Digest = ComputeCrcHashAsBase64String(filePath);
					// The property is looked up by reflection and skipped when absent; the value
					// is null when SHA-256 is not supported.
					fileForInstallableItem.GetType().GetProperty("AdditionalDigest")?.SetValue(
						fileForInstallableItem, ComputeSha256CrcHashAsBase64String(filePath));
				}
			}
			return totalSize;
		}

		private UpdateServicesPackageWithServerInformation GetUpdateServicesPackageWithServerInformation(
			string uspFullPath)
		{
			UpdateServicesPackageWithServerInformation updateServicesPackageWithServerInformation;
			try
			{
				updateServicesPackageWithServerInformation = new UpdateServicesPackageWithServerInformation(uspFullPath);
			}
			catch (XmlSchemaValidationException ex)
			{
				Trace.Out().Error("Failed to load temporary USP during Publishing (perItem), Schema Validation Failed: {0}",
					ex.Message);
				throw;
			}
			if (_hasInstallableItem)
			{
				if (!string.IsNullOrWhiteSpace(_usp.IsInstallable))
				{
					if (string.IsNullOrWhiteSpace(_installableItemList[0].IsInstallableApplicabilityRule))
					{
						updateServicesPackageWithServerInformation.InstallableItems[0].IsInstallableApplicabilityRule =
							_usp.IsInstallable;
					}
					else
					{
						updateServicesPackageWithServerInformation.InstallableItems[0].IsInstallableApplicabilityRule =
							string.Format(CultureInfo.InvariantCulture, "<lar:And>{0}{1}</lar:And>", _usp.IsInstallable,
								_installableItemList[0].IsInstallableApplicabilityRule);
					}
				}
				if (!string.IsNullOrWhiteSpace(_usp.IsInstalled))
				{
					if (string.IsNullOrWhiteSpace(_installableItemList[0].IsInstalledApplicabilityRule))
					{
						updateServicesPackageWithServerInformation.InstallableItems[0].IsInstalledApplicabilityRule =
							_usp.IsInstalled;
					}
					else
					{
						updateServicesPackageWithServerInformation.InstallableItems[0].IsInstalledApplicabilityRule =
							string.Format(CultureInfo.InvariantCulture, "<lar:And>{0}{1}</lar:And>", _usp.IsInstalled,
								_installableItemList[0].IsInstalledApplicabilityRule);
					}
				}
			}
			else if (!string.IsNullOrWhiteSpace(_usp.IsInstallable) || !string.IsNullOrWhiteSpace(_usp.IsInstalled))
			{
				var installableItem = new InstallableItem();
				if (!string.IsNullOrWhiteSpace(_usp.IsInstallable))
				{
					installableItem.IsInstallableApplicabilityRule = _usp.IsInstallable;
				}
				if (!string.IsNullOrWhiteSpace(_usp.IsInstalled))
				{
					installableItem.IsInstalledApplicabilityRule = _usp.IsInstalled;
				}
				updateServicesPackageWithServerInformation.InstallableItems.Add(installableItem);
			}
			return updateServicesPackageWithServerInformation;
		}

		private void InitializeDefaultValues()
		{
			_tmpInstallableItemDir = string.Empty;
			_fullPackagePath = string.Empty;
			_basePackagePath = string.Empty;
			_packageId = Guid.Empty;
			_totalFileCount = 0;
			_totalSizeForFiles = 0;
			_sizeForProcessedFiles = 0;
			_filesProcessed = 0;
			_hasInstallableItem = false;
			_hasValidated = false;
			_companyCategoryUpdateId = Guid.Empty;
		}

		/// <summary>
		/// Adds this folder's file count and byte sizes to the totals, then recurses into each
		/// subfolder; cancel is polled once per folder. Totals are not reset here, so callers reset
		/// them first.
		/// </summary>
		private void InitializeFileCountAndSizeInformation(DirectoryInfo directory)
		{
			Argument.NotNull(directory, "directory");
			if (_cancelRequestedEvent.WaitOne(0, false))
			{
				throw new PackagePublisherOperationCanceledException("InitializeFileCountAndSizeInformation");
			}
			var files = directory.GetFiles();
			_totalFileCount += files.Length;
			for (var i = 0; i < files.Length; i++)
			{
				_totalSizeForFiles += files[i].Length;
			}
			var directories = directory.GetDirectories();
			foreach (var directoryInfo in directories)
			{
				InitializeFileCountAndSizeInformation(directoryInfo);
			}
		}

		/// <summary>
		/// Expands the cab into the temp folder with the count-mode step set, so the callback fills
		/// _totalSizeForFiles and _totalFileCount. The helper's last flag is true here and false in
		/// ExpandPackageCabFile.
		/// </summary>
		private void InitializeSizeInformationFromPackageCab(string sourceCabFile)
		{
			if (!File.Exists(sourceCabFile))
			{
				throw new FileNotFoundException(sourceCabFile);
			}
			_progressStep = PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep;
			Trace.Out().Verbose("Beginning Initalizing of Cab '{0}'", sourceCabFile);
			OnProgressChanged(PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep, sourceCabFile, 0, 1);
			_fileSystemHelper.ExpandCabinetToDirectory(sourceCabFile, Path.GetTempPath(), PublishingCabCallback, true);
			Trace.Out().Verbose("InitializeSizeInformationFromPackageCab(): Completed Initalizing of Cab '{0}'", sourceCabFile);
			OnProgressChanged(PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep, sourceCabFile, 1, 1);
			if (_cancelRequestedEvent.WaitOne(0, false))
			{
				throw new PackagePublisherOperationCanceledException("InitializeSizeInformationFromPackageCab");
			}
		}

		/// <summary>
		/// Pairs the server's items with the local ones by index, copying each installation point
		/// directory and appending the server's file entries, so signing and sizing see the cabs
		/// already on the server.
		/// </summary>
		private void LoadInstallableItems(UpdateServicesPackage tmpUsp)
		{
			for (var i = 0; i < _installableItemList.Count; i++)
			{
				var serverItem = new InstallableItemWithServerInformation(tmpUsp.InstallableItems[i]);
				var localItem =
					new InstallableItemWithServerInformation(_installableItemList[i])
					{
						InstallationPointDirectory = serverItem.InstallationPointDirectory
					};
				foreach (var fileForInstallableItem in serverItem.ServerSpecificFilesInformation)
				{
					localItem.ServerSpecificFilesInformation.Add(fileForInstallableItem);
				}
			}
		}

		/// <summary>
		/// Checks that the file exists, warns when the server and console versions differ, and
		/// rejects users who are not WSUS administrators before parsing. An empty package id is
		/// rejected. The default folder is the package id, so the full path becomes
		/// base\&lt;packageId&gt;.
		/// </summary>
		private void LoadPackageMetadata(string sdpFile)
		{
			Argument.NotNull(sdpFile, nameof(sdpFile));
			if (!File.Exists(sdpFile))
			{
				throw new FileNotFoundException(sdpFile);
			}
			if (_updateServer.Version != ProductVersion.Version)
			{
				Trace.Out().Warning(Resources.ConsoleAndRemoteServerVersionsDoNotMatch);
			}
			if (_adminDataAccess.GetCurrentUserRole() != UpdateServerUserRole.Administrator)
			{
				Trace.Out().Error("Unauthorized use of Publishing API: Current User is NOT a WSUS Administrator");
				throw new UnauthorizedAccessException(Resources.UnauthorizedUseOfPublishingApiNotWsusAdministrator);
			}
			CreateUsp(sdpFile);
			_packageId = _usp.PackageId;
			if (_packageId == Guid.Empty)
			{
				Trace.Out().Error("usp.PackageId was invalid (empty GUID)");
				throw new InvalidDataException(Resources.UspPackageId);
			}
			_tmpInstallableItemDir = _packageId.ToString();
			_installableItemList = _usp.InstallableItems;
			if (_installableItemList.Count > 0)
			{
				_hasInstallableItem = true;
			}
			_basePackagePath = GetBasePackagePath(_updateServerConfiguration.LocalContentCachePath, _updateServer.Name);
			_fullPackagePath = Path.Combine(_basePackagePath, _tmpInstallableItemDir);
		}

		/// <summary>
		/// Exports the package's stored metadata from the server into a temp file and reloads it.
		/// An InvalidOperationException from the export becomes a "package not editable" error. The
		/// first item's installation point gives the folder name, and the server's file entries are
		/// copied onto the local items. Packages without items return early.
		/// </summary>
		private void LoadServerSpecificProperties()
		{
			if (_usp == null)
			{
				Trace.Out().Error("LoadServerSpecificProperties(): Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
			if (!_hasInstallableItem)
			{
				return;
			}
			var tempFileName = Path.GetTempFileName();
			UpdateServicesPackageWithServerInformation updateServicesPackageWithServerInformation;
			try
			{
				_updateServer.ExportPackageMetadata(new UpdateRevisionId(_usp.PackageId, 0), tempFileName);
				updateServicesPackageWithServerInformation = new UpdateServicesPackageWithServerInformation(tempFileName);
			}
			catch (InvalidOperationException ex)
			{
				Trace.Out().Error("Failed to read USP for this package in the DB, Details: {0}", ex.Message);
				throw new InvalidOperationException(Resources.PackageNotEditable, ex);
			}
			catch (XmlSchemaValidationException ex2)
			{
				Trace.Out().Error("Failed to load SDP, Schema Validation Failed: {0}", ex2.Message);
				throw;
			}
			finally
			{
				File.Delete(tempFileName);
			}
			var serverInformation =
				new InstallableItemWithServerInformation(updateServicesPackageWithServerInformation.InstallableItems[0]);
			_tmpInstallableItemDir = serverInformation.InstallationPointDirectory;
			// A null installation point keeps the default folder and path.
			if (_tmpInstallableItemDir != null)
			{
				// Keeps only the part before the first separator, the package folder.
				// InstallationPointDirectory is stored as folder\itemId by Path.Combine, as
				// CreatePackageDirectory sets it.
				_tmpInstallableItemDir = _tmpInstallableItemDir.Substring(0, _tmpInstallableItemDir.IndexOf(Path.DirectorySeparatorChar));
				_fullPackagePath = Path.Combine(_basePackagePath, _tmpInstallableItemDir);
			}
			LoadInstallableItems(updateServicesPackageWithServerInformation);
		}

		/// <summary>
		/// With no subscribers nothing is raised; the null-conditional reads the handler once.
		/// </summary>
		private void OnProgressChanged(PublishingProcessProgressStep step, string info, long current, long upperBound)
		{
			ProgressHandler?.Invoke(this, new PublishingEventArgs(step, info, current, upperBound));
		}

		/// <summary>
		/// Runs only with a non-blank vendor and at least one product name. The vendor is trimmed
		/// and lowercased; each product id hashes vendor plus trimmed product name, lowercased.
		/// Example: vendor " Vendor " and product "Tool " hash "vendor" and "vendortool", so names
		/// differing only in case or outer spaces share a category.
		/// </summary>
		private void ProcessVendorAndProductNames()
		{
			if (!string.IsNullOrWhiteSpace(_usp.VendorName) && _usp.ProductNames.Count > 0)
			{
				var vendorName = _usp.VendorName.Trim().ToLowerInvariant();
				ValidateUpdateContainerTitleString("VendorName", vendorName);
				_companyCategoryUpdateId = HashStringToGuid(vendorName);
				foreach (var productName in _usp.ProductNames)
				{
					ValidateUpdateContainerTitleString("ProductName", productName);
					var guid = HashStringToGuid((vendorName + productName.Trim()).ToLowerInvariant());
					_usp.ProductCategoryUpdateIds.Add(guid);
				}
			}
		}

		/// <summary>
		/// Runs for each file the cab helper reports and returns false when cancel is set. Cab
		/// creation adds bytes to processed progress, count mode adds bytes and one file to the
		/// totals without raising progress, and expansion adds processed bytes and files. Any other
		/// step leaves state alone and returns true.
		/// </summary>
		private bool PublishingCabCallback(string filename, uint bytes)
		{
			filename = Path.GetFileName(filename);
			switch (_progressStep)
			{
				case PublishingProcessProgressStep.PublishingCabProgressStep:
					_sizeForProcessedFiles += bytes;
					OnProgressChanged(_progressStep, filename, _sizeForProcessedFiles, _totalSizeForFiles);
					if (_cancelRequestedEvent.WaitOne(0, false))
					{
						return false;
					}
					break;
				case PublishingProcessProgressStep.ExpandingCabToGetTotalSizeProgressStep:
					_totalSizeForFiles += bytes;
					_totalFileCount++;
					Trace.Out().Verbose("Initializing Cab '{0}'", filename);
					if (_cancelRequestedEvent.WaitOne(0, false))
					{
						return false;
					}
					break;
				case PublishingProcessProgressStep.ExpandingCabToTargetDirectory:
				{
					_sizeForProcessedFiles += bytes;
					_filesProcessed++;
					var sizeForProcessedFiles = _sizeForProcessedFiles;
					var totalSizeForFiles = _totalSizeForFiles;
					Trace.Out()
						.Verbose("Expanding Cab '{0}' [{1} bytes / {2} bytes]", filename, sizeForProcessedFiles,
							totalSizeForFiles);
					OnProgressChanged(_progressStep, filename, sizeForProcessedFiles, totalSizeForFiles);
					if (_cancelRequestedEvent.WaitOne(0, false))
					{
						return false;
					}
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Single signing is used when ProductVersion.Version is below the Version6_2_9200_16384
		/// constant or the server's major version is 3 or less; otherwise signing goes through
		/// SignCabFileEx. Example: a server with major version 3 always gets single signing.
		/// </summary>
		private uint SignCabFile(string filePath, string httpTimeStamp)
		{
			if (ProductVersion.Version < Version6_2_9200_16384 || _updateServer.Version.Major <= 3)
			{
				return SingleSignCabFile(filePath);
			}
			return DualSignCabFile(filePath, httpTimeStamp);
		}

		/// <summary>
		/// Signs each registered cab "{itemId}_{n}.cab" at its path in tempContentCache. For a
		/// network cache, the cab is first moved from the package folder to the WSUSTemp share
		/// (replacing any file there) and moved back after signing. A non-zero sign result deletes
		/// the temp-location file on the network path and throws.
		/// </summary>
		private void SignInstallableItemCab(string httpTimeStamp, InstallableItem item, string tempContentCache,
			bool cacheIsNetworkLocation, string wsusTempShare, ref string cabWsusTempSharePath)
		{
			string sourceFileName = null;
			var installableItemWithServerInformation = new InstallableItemWithServerInformation(item);
			// Reset per item to that item's cab count, while _filesProcessed carries on from
			// SignPackageCab's single reset. Example: one item with two cabs reports 0/2, then
			// 1/2, then 2/2.
			_totalFileCount = installableItemWithServerInformation.ServerSpecificFilesInformation.Count;
			var id = item.Id.ToString();
			for (var i = 0; i < installableItemWithServerInformation.ServerSpecificFilesInformation.Count; i++)
			{
				var cabFilename = string.Format("{0}_{1}.cab", id, i + 1);
				var tempLocation = Path.Combine(tempContentCache, cabFilename);
				if (cacheIsNetworkLocation)
				{
					sourceFileName = Path.Combine(_fullPackagePath, cabFilename);
					cabWsusTempSharePath = Path.Combine(wsusTempShare, cabFilename);
					if (File.Exists(cabWsusTempSharePath))
					{
						File.Delete(cabWsusTempSharePath);
					}
					_fileSystemHelper.MoveFile(sourceFileName, cabWsusTempSharePath);
				}
				Trace.Out().Information("Beginning Signing of Cab '{0}'", cabFilename);
				OnProgressChanged(PublishingProcessProgressStep.SigningCabFilesProgressStep, cabFilename,
					_filesProcessed, _totalFileCount);
				var signResult = SignCabFile(tempLocation, httpTimeStamp);
				if (signResult != 0u)
				{
					if (cacheIsNetworkLocation)
					{
						try
						{
							if (File.Exists(tempLocation))
							{
								File.Delete(tempLocation);
							}
						}
						catch (Exception ex)
						{
							Trace.Out().Error(
								"Failed to delete package cab in local temp path: {0}, error: {1}",
								tempLocation, ex);
						}
					}
					Trace.Out().Error("Error signing cab file '{0}', result: '{1}'", tempLocation, signResult);
					throw new InvalidOperationException("Failed to sign package; error was: " +
					                                    signResult.ToString(CultureInfo.InvariantCulture));
				}
				if (cacheIsNetworkLocation)
				{
					_fileSystemHelper.MoveFile(cabWsusTempSharePath, sourceFileName);
				}
				_filesProcessed++;
				Trace.Out().Information("Completed Signing of Cab '{0}'", cabFilename);
				OnProgressChanged(PublishingProcessProgressStep.SigningCabFilesProgressStep, cabFilename,
					_filesProcessed, _totalFileCount);
			}
		}

		/// <summary>
		/// Chooses where cabs are signed. A UNC content cache uses the database's temp content
		/// cache (environment variables expanded) plus the \\server\WSUSTemp share. A local cache
		/// uses its parent folder plus UpdateServicesPackages and the package folder name. Each
		/// item is then signed in list order.
		/// </summary>
		private void SignPackageCab(string httpTimeStamp)
		{
			if (_usp == null)
			{
				Trace.Out().Error("Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
			if (_installableItemList == null || _installableItemList.Count == 0)
			{
				Trace.Out().Error("Failed, no InstallableItems present in SDP");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
			string tempContentCache;
			string wsusTempShare = null;
			string cabWsusTempSharePath = null;
			var localContentCachePath = _updateServerConfiguration.LocalContentCachePath;
			var cacheIsNetworkLocation =
				localContentCachePath.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase);
			if (cacheIsNetworkLocation)
			{
				tempContentCache =
					Environment.ExpandEnvironmentVariables(_adminDataAccess.ExecuteSPGetTempContentCache());
				wsusTempShare = Path.Combine(@"\\" + _updateServer.Name, "WSUSTemp");
			}
			else
			{
				var directoryInfo = new DirectoryInfo(localContentCachePath);
				if (directoryInfo.Parent != null)
				{
					tempContentCache = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}\{2}",
						directoryInfo.Parent.FullName, "UpdateServicesPackages", _tmpInstallableItemDir);
				}
				else
				{
					throw new InvalidDataException(
						string.Format(CultureInfo.CurrentCulture,
							"The WSUS LocalContentCachePath doesn't have a parent making the path invalid. {0}",
							localContentCachePath));
				}
			}
			if (!string.IsNullOrEmpty(httpTimeStamp))
			{
				// A 0/0 progress event only tells listeners that a timestamp server is in use.
				OnProgressChanged(PublishingProcessProgressStep.SigningCabFilesProgressStep,
					string.Format(CultureInfo.InvariantCulture, Resources.TimestampServerEnabled_1, httpTimeStamp), 0, 0);
			}
			_filesProcessed = 0;
			foreach (var item in _installableItemList)
			{
				SignInstallableItemCab(httpTimeStamp, item, tempContentCache, cacheIsNetworkLocation, wsusTempShare,
					ref cabWsusTempSharePath);
			}
		}

		private uint SingleSignCabFile(string filePath)
		{
			Trace.Out().Verbose("Dual Signing IS NOT Supported");
			return _fileSystemHelper.SignCabFile(filePath, true);
		}

		/// <summary>
		/// Checks every bundled package first and throws once, listing all missing ones.
		/// </summary>
		private void ValidateBundledPackages()
		{
			var missingBundledPackageGuids = new List<Guid>();
			var supportsAllLanguages = false;
			foreach (var bundledPackageId in _usp.BundledPackages)
			{
				ValidateBundlePackage(bundledPackageId, ref supportsAllLanguages, missingBundledPackageGuids);
			}
			if (missingBundledPackageGuids.Count <= 0)
			{
				return;
			}
			ProcessMissingBundledPackageGuids(missingBundledPackageGuids);
		}

		/// <summary>
		/// Looks up the bundled update on the server. Its languages are added to BundleLanguages
		/// until any bundle reports "all"; then the list is cleared and the shared flag stops
		/// further collection. Example: A supports en and de and B supports all, so the list ends
		/// up empty. The found revision goes into BundledUpdateIds, a driver raises the protocol to
		/// "1.6", and an update that is not found is added to the missing list.
		/// </summary>
		private void ValidateBundlePackage(Guid bundledPackageId, ref bool supportsAllLanguages,
			ICollection<Guid> missingBundledPackageGuids)
		{
			var updateRevisionId = new UpdateRevisionId(bundledPackageId);
			try
			{
				var update = _updateServer.GetUpdate(updateRevisionId);
				if (!supportsAllLanguages)
				{
					foreach (var language in update.GetSupportedUpdateLanguages())
					{
						if (language != "all")
						{
							if (!_usp.BundleLanguages.Contains(language))
							{
								_usp.BundleLanguages.Add(language);
							}
						}
						else
						{
							supportsAllLanguages = true;
							_usp.BundleLanguages.Clear();
							break;
						}
					}
				}
				updateRevisionId.RevisionNumber = update.Id.RevisionNumber;
				_usp.BundledUpdateIds.Add(updateRevisionId);
				if (update.UpdateType == UpdateType.Driver)
				{
					_usp.CompatibleProtocolVersion = "1.6";
				}
			}
			catch (WsusObjectNotFoundException)
			{
				missingBundledPackageGuids.Add(bundledPackageId);
			}
		}

		/// <summary>
		/// A prerequisite counts as missing when the database has no revision for it. All groups
		/// are checked, and the error lists every missing id joined with ", ".
		/// </summary>
		private void ValidatePrerequisites()
		{
			var missingPrerequisiteIds = new List<Guid>();
			foreach (var prerequisiteGroup in _usp.Prerequisites)
			{
				foreach (var guid in prerequisiteGroup.Ids)
				{
					if (_adminDataAccess.ExecuteSPGetLatestRevisionNumberForUpdate(guid) == 0)
					{
						missingPrerequisiteIds.Add(guid);
					}
				}
			}
			if (missingPrerequisiteIds.Count <= 0)
			{
				return;
			}
			var stringBuilder = new StringBuilder();
			for (var i = 0; i < missingPrerequisiteIds.Count; i++)
			{
				stringBuilder.Append(missingPrerequisiteIds[i]);
				if (i < missingPrerequisiteIds.Count - 1)
				{
					stringBuilder.Append(", ");
				}
			}
			Trace.Out()
				.Error("the package references the following Prerequisites that are missing from the WSUS Server. \r\n{0}",
					stringBuilder);
			throw new WsusObjectNotFoundException(
				string.Format(CultureInfo.CurrentCulture,
					"Cannot publish package, the following Prerequisites haven't been published yet. {0}",
					stringBuilder));
		}

		/// <summary>
		/// Does nothing when the product category exists. Otherwise the company category is created
		/// first when missing, with the vendor name as title, and then the product category under
		/// it. A SQL error starting "invalid category level" becomes InvalidOperationException;
		/// other SQL errors are rethrown.
		/// </summary>
		private void VerifyAndImportCategory(Guid productCategoryUpdateId, string productName, Guid companyCategoryUpdateId)
		{
			if (_adminDataAccess.ExecuteSPGetLatestRevisionNumberForUpdate(productCategoryUpdateId) != 0)
			{
				return;
			}
			try
			{
				if (_adminDataAccess.ExecuteSPGetLatestRevisionNumberForUpdate(companyCategoryUpdateId) == 0)
				{
					var companyCategoryXml = ConstructCategoryXml(companyCategoryUpdateId, _usp.VendorName, Guid.Empty);
					_adminDataAccess.ImportUpdateForPublishing(companyCategoryXml, null, null, false);
				}
				var productCategoryXml = ConstructCategoryXml(productCategoryUpdateId, productName, companyCategoryUpdateId);
				_adminDataAccess.ImportUpdateForPublishing(productCategoryXml, null, null, false);
			}
			catch (SqlException ex)
			{
				if (!string.IsNullOrWhiteSpace(ex.Message) &&
				    ex.Message.StartsWith("invalid category level", StringComparison.OrdinalIgnoreCase))
				{
					throw new InvalidOperationException(Resources.InvalidCategoryLevel);
				}
				throw;
			}
		}

		/// <summary>
		/// Bundles and drivers may have neither rule; detectoids may have IsInstalled but not
		/// IsInstallable.
		/// </summary>
		private void VerifyApplicabilityRules()
		{
			if (_usp.BundledPackages.Count > 0 || _usp.PackageUpdateType == PackageUpdateType.Driver)
			{
				if (!string.IsNullOrWhiteSpace(_usp.IsInstallable) || !string.IsNullOrWhiteSpace(_usp.IsInstalled))
				{
					Trace.Out().Error("Bundles and Drivers cannot have Applicability Rules");
					throw new InvalidOperationException(Resources.BundlesAndDriversCannotHaveCustomApplicabilityRules);
				}
			}
			if (_usp.PackageUpdateType == PackageUpdateType.Detectoid && !string.IsNullOrWhiteSpace(_usp.IsInstallable))
			{
				Trace.Out().Error("Detectoids cannot have an IsInstallable Applicability Rule");
				throw new InvalidOperationException(Resources.DetectoidsCannotHaveAnIsInstallableApplicabilityRule);
			}
		}

		/// <summary>
		/// A first item that is a driver must carry at least one driver metadata entry; more than
		/// one raises the protocol version to "1.6".
		/// </summary>
		private void VerifyDriverPackagesContainWindowsDriverMetadata()
		{
			if (_installableItemList.Count > 0)
			{
				var windowsDriverItem = _installableItemList[0] as WindowsDriverItem;
				if (windowsDriverItem != null)
				{
					if (windowsDriverItem.DriverMetadata == null || windowsDriverItem.DriverMetadata.Count == 0)
					{
						Trace.Out()
							.Error("VerifyDriverPackagesContainWindowsDriverMetadata(): Driver Packages must contain at least one WindowsDriverMetadata elements");
						throw new InvalidOperationException(Resources.InvalidSdpXml);
					}
					if (windowsDriverItem.DriverMetadata.Count > 1)
					{
						_usp.CompatibleProtocolVersion = "1.6";
					}
				}
			}
		}

		/// <summary>
		/// Software and driver packages need exactly one installable item; detectoids and bundles
		/// need none. Example: a bundle with one item fails.
		/// </summary>
		private void VerifyInstallableItems()
		{
			if (_usp.PackageUpdateType != PackageUpdateType.Detectoid && _usp.BundledPackages.Count <= 0)
			{
				if (_installableItemList.Count != 1)
				{
					Trace.Out()
						.Error(
							"VerifyInstallableItems(): Software and Driver Packages must have exactly one InstallableItem");
					throw new InvalidOperationException(Resources.InvalidSdpXml);
				}
			}
			else if (_installableItemList.Count != 0)
			{
				Trace.Out().Error("VerifyInstallableItems(): Detectoids and Bundles cannot have an InstallableItem");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
		}

		/// <summary>
		/// A metadata-only publish with content needs the first item's origin URI, because
		/// GetServerSyncUrlData builds each download URL from it.
		/// </summary>
		private void VerifyMetadataOnlyPublishValid()
		{
			if (MetadataOnly && _hasInstallableItem && null == _installableItemList[0].OriginalSourceFile.OriginUri)
			{
				Trace.Out()
					.Error(
						"VerifyMetadataOnlyPublishValid(): Failed, no Origin Uri was specified in the SDP for a MetadataOnly publish");
				throw new InvalidOperationException(Resources.InvalidSdpXml);
			}
		}

		/// <summary>
		/// Vendor and product ids are computed first, then structure and rule checks, then the
		/// database lookups for prerequisites and bundles. The flag is set only after all of them
		/// pass, so a failed run checks everything again next time.
		/// </summary>
		private void VerifyPackageRulesAndState()
		{
			if (_hasValidated)
			{
				return;
			}
			ProcessVendorAndProductNames();
			VerifyInstallableItems();
			VerifyDriverPackagesContainWindowsDriverMetadata();
			VerifyApplicabilityRules();
			if (_usp.Prerequisites.Count > 0)
			{
				ValidatePrerequisites();
			}
			if (_usp.BundledPackages.Count > 0)
			{
				ValidateBundledPackages();
			}
			_hasValidated = true;
		}

		private void VerifyUsp()
		{
			if (_usp == null)
			{
				Trace.Out().Error("Invalid State - SDP was not loaded");
				throw new InvalidOperationException(Resources.PublisherCalledWithoutProperInitialization);
			}
		}

		/// <summary>
		/// Used by CheckPackageDirectoryName to reject any dot, so a name can never be "." or "..".
		/// </summary>
		private static readonly char[] DotCharArray = {'.'};

		/// <summary>
		/// The platform's invalid file name characters, which include path separators, so a custom
		/// name cannot reach outside _basePackagePath.
		/// </summary>
		private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();

		/// <summary>
		/// Threshold that ProductVersion.Version must reach before SHA-256 digests are computed.
		/// </summary>
		private static readonly Version Version3_2_7600_256 = new Version(3, 2, 7600, 256);

		/// <summary>
		/// ProductVersion.Version below this threshold forces single signing in SignCabFile.
		/// </summary>
		private static readonly Version Version6_2_9200_16384 = new Version(6, 2, 9200, 16384);
	}

}
