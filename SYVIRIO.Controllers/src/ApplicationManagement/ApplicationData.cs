/*
 * Builds a catalog application record from XML and later reads back the XML fragments it stored.
 * ParseApplicationAsync reads the Application element's attributes. It keeps the DownloadUrls and
 * RequirementReferences elements as raw outer XML and copies each DeploymentType node into a new
 * DeploymentTypes document. ParseInstallers later fills Installers from the stored Downloads text,
 * and PackageApplicationContentAsync works on that list. The two requirement parsers read the
 * stored RequirementReferences text: one maps display names to raw XML, the other creates global
 * settings through a DCM connection. The imported flags depend only on whether the version strings
 * are null or empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.Graph;
using MELRERO.Core;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.ApplicationManagement.SCCM;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// Method extensions for the <see cref="ImportStatus"/> enum
    /// </summary>
    public static class ImportStatusExtensions
    {
        /// <summary>
        /// Gets the status in a readable string
        /// </summary>
        /// <param name="status">The import status</param>
        /// <returns>The string reference of <paramref name="status"/></returns>
        /// <exception cref="ApplicationParsingException">When unable to parse a status</exception>
        public static string ToLocalized(this ImportStatus status)
        {
            // ImportStatus.None maps to an empty string rather than a resource; any value not
            // listed here, such as an integer cast to the enum, throws.
            switch (status)
            {
                case ImportStatus.None:
                    return string.Empty;

                case ImportStatus.Scheduled:
                    return Resources.Scheduled;

                case ImportStatus.Downloading:
                    return Resources.Downloading;

                case ImportStatus.FinishedDownloading:
                    return Resources.FinishedDownloading;

                case ImportStatus.Packaging:
                    return Resources.Packaging;

                case ImportStatus.FinishedPackaging:
                    return Resources.FinishedPackaging;

                case ImportStatus.FailedDownloading:
                    return Resources.FailedDownloading;

                case ImportStatus.ImportingToConfigManager:
                    return Resources.ImportingToSccm;

                case ImportStatus.ImportingToIntune:
                    return Resources.ImportingToIntune;

                case ImportStatus.SuccessIntune:
                    return Resources.SuccessIntune;

                case ImportStatus.SuccessConfigManager:
                    return Resources.SuccessConfigManager;

                case ImportStatus.FailureConfigManager:
                    return Resources.FailureConfigManager;

                case ImportStatus.FailureIntune:
                    return Resources.FailureIntune;

                default:
                    throw new ApplicationParsingException(Resources.ErrorParseApplicationData);
            }
        }
    }

    /// <summary>
    /// Catalog application data
    /// </summary>
    [DebuggerDisplay("{" + nameof(Name) + "} " +
                     "ImportedSCCM={" + nameof(ImportedSccmYesNo) + "} " +
                     "ImportedIntune={" + nameof(ImportedIntuneYesNo) + "} " +
                     "Latest version={" + nameof(LatestVersion) + "}")]
    public sealed class ApplicationData
    {
        private readonly Dictionary<int, IMobileAppAssignmentsCollectionPage> _assignments = new Dictionary<int, IMobileAppAssignmentsCollectionPage>();

        /// <summary>
        /// Filled only by ParseInstallers, which clears it first; PackageApplicationContentAsync
        /// and the downloader read it through Installers.
        /// </summary>
        private readonly IList<ApplicationDownloadableContent> _installers = new List<ApplicationDownloadableContent>();

        public Guid ApplicationId { get; set; }

        public Dictionary<int, IMobileAppAssignmentsCollectionPage> Assignments => _assignments;

        public bool AvailableForIntune { get; set; }

        public string AvailableForIntuneYesNo => AvailableForIntune ? Resources.Yes : Resources.No;

        public bool Checked { get; set; }

        public string ContentFolder { get; set; }

        public string DeploymentData { get; set; }

        public string? Downloads { get; set; }

        /// <summary>
        /// True while at least one target still lacks an imported version; an application imported
        /// into SCCM only is both Imported and Importable.
        /// </summary>
        public bool Importable => !ImportedInSccm || !ImportedInIntune;

        public bool Imported => ImportedInIntune || ImportedInSccm;

        public bool ImportedInIntune => !string.IsNullOrEmpty(IntuneImportedVersion);

        public bool ImportedInSccm => !string.IsNullOrEmpty(SccmImportedVersion);

        public string ImportedIntuneYesNo => ImportedInIntune ? Resources.Yes : Resources.No;

        public string ImportedSccmYesNo => ImportedInSccm ? Resources.Yes : Resources.No;

        internal IList<ApplicationDownloadableContent> Installers => _installers;

        public string? IntuneImportedVersion { get; set; }

        public string? Language { get; set; }

        public string? LatestVersion { get; set; }

        /// <summary>
        /// Null when Status is null; throws ApplicationParsingException for an enum value
        /// ToLocalized does not list.
        /// </summary>
        public string? LocalizedStatus => Status?.ToLocalized();

        public string Name { get; set; }

        public bool NewInstallOnly { get; set; }

        public string NewInstallOnlyYesNo => NewInstallOnly ? Resources.Yes : Resources.No;

        public string? Owner { get; set; }

        public string? RequirementReferences { get; set; }

        public string? SccmId { get; set; }

        public string? SccmImportedVersion { get; set; }

        public ImportStatus? Status { get; set; }

        public bool UpdateInPlace { get; set; }

        public string Vendor { get; set; }

        /// <summary>
        /// Determine if this application has selected languages to display
        /// </summary>
        /// <param name="languagesToDisplay">The limited languages to display, or null for no language filter</param>
        /// <returns>True if languages are not applicable, if <paramref name="languagesToDisplay"/> is null, or the <see cref="Language"/> matches.</returns>
        public bool IsLanguageSelected(StringCollection? languagesToDisplay)
        {
            // The match is a case-insensitive prefix test, so with "en" selected, Language "en-US"
            // passes and "fr-FR" does not. An empty collection hides every application that has a
            // language, while one with no Language always passes.
            return languagesToDisplay == null ||
                   string.IsNullOrEmpty(Language) ||
                   languagesToDisplay.Cast<string>().Any(selectedForDisplay => Language.StartsWith(selectedForDisplay, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads forward only, in a fixed order: Application attributes, then DownloadUrls, then
        /// RequirementReferences, then DeploymentType elements, because the reader cannot go back.
        /// Throws ApplicationParsingException when Id is not a GUID or either required element is
        /// absent.
        /// </summary>
        public static async Task<ApplicationData> ParseApplicationAsync(XmlReader reader)
        {
            Argument.NotNull(reader, nameof(reader));
            // The result is ignored; if no Application element exists, the attributes come back
            // null, Guid.TryParse fails and the method throws.
            reader.ReadToFollowing("Application");
            var title = reader.GetAttribute("Title");
            var version = reader.GetAttribute("Version");
            var language = reader.GetAttribute("Language");
            var vendor = reader.GetAttribute("Vendor");
            // Missing attributes count as false; UninstallRequiresScript true makes the
            // application unavailable for Intune, and UpgradeRequiresDA sets NewInstallOnly.
            var uninstallRequiresScript = reader.GetOptionalAttributeAsBoolean("UninstallRequiresScript") ?? false;
            var upgradeRequiresDa = reader.GetOptionalAttributeAsBoolean("UpgradeRequiresDA") ?? false;
            if (!Guid.TryParse(reader.GetAttribute("Id"), out var id))
            {
                throw new ApplicationParsingException(Resources.ErrorParseApplicationData);
            }

            // IsOnElement is tested first because ReadToFollowing starts from the next node and
            // would skip an element the reader already sits on.
            if (!reader.IsOnElement("DownloadUrls") && !reader.ReadToFollowing("DownloadUrls"))
            {
                throw new ApplicationParsingException(Resources.ErrorParseApplicationData);
            }

            // ReadOuterXmlAsync captures the whole element as text and leaves the reader after it,
            // which may already be the next wanted element.
            var downloads = await reader.ReadOuterXmlAsync().ConfigureAwait(false);

            if (!reader.IsOnElement("RequirementReferences") && !reader.ReadToFollowing("RequirementReferences"))
            {
                throw new ApplicationParsingException(Resources.ErrorParseApplicationData);
            }

            var requirements = await reader.ReadOuterXmlAsync().ConfigureAwait(false);
            var deploymentData = new StringBuilder();
            using (var writer = XmlWriter.Create(deploymentData, new XmlWriterSettings { Async = true }))
            {
                await writer.WriteStartDocumentAsync().ConfigureAwait(false);
                writer.WriteStartElement("DeploymentTypes");
                // WriteNodeAsync copies the current DeploymentType with its children and moves
                // past it, so the loop reaches sibling DeploymentType elements. With none,
                // DeploymentData holds an empty DeploymentTypes root.
                while (reader.IsOnElement("DeploymentType") || reader.ReadToFollowing("DeploymentType"))
                {
                    await writer.WriteNodeAsync(reader, false).ConfigureAwait(false);
                }

                await writer.WriteEndElementAsync().ConfigureAwait(false);
                await writer.FlushAsync().ConfigureAwait(false);
            }

            // SccmId, ContentFolder, the imported versions, Owner and Status stay at their
            // defaults here.
            return new ApplicationData
            {
                ApplicationId = id,
                Language = language,
                LatestVersion = version,
                Name = title,
                DeploymentData = deploymentData.ToString(),
                Downloads = downloads,
                Vendor = vendor,
                RequirementReferences = requirements,
                AvailableForIntune = !uninstallRequiresScript,
                NewInstallOnly = upgradeRequiresDa,
            };
        }

        /// <summary>
        /// a new <see cref="ApplicationAccessor" /> created from the data available
        /// </summary>
        public ApplicationAccessor ToAccessor()
        {
            // Only identifiers, versions, folder, flags, owner and status go into the accessor;
            // the stored XML and Installers are not passed.
            return new ApplicationAccessor(ApplicationId, SccmId, SccmImportedVersion, IntuneImportedVersion, ContentFolder, UpdateInPlace, Owner, Status);
        }

        /// <summary>
        /// Starts GenerateIntuneFileAsync for all installers at once and waits for every one. The
        /// result is true only if each returned true, and it is also true for an empty list, so
        /// ParseInstallers must have run first.
        /// </summary>
        internal async Task<bool> PackageApplicationContentAsync()
        {
            var tasks = new List<Task<bool>>();
            tasks.AddRange(Installers.Select(installer => installer.GenerateIntuneFileAsync()));
            return (await Task.WhenAll(tasks).ConfigureAwait(false)).All(item => item);
        }

        /// <summary>
        /// Requires RequirementReferences to be set. Returns an empty map when there is no
        /// RequirementReferences element. Each GlobalSettings element's DisplayName prefix picks
        /// the DCM call, which receives the reader positioned on DisplayName. An unknown prefix or
        /// a missing name throws, and a repeated display name throws from Dictionary.Add.
        /// </summary>
        internal Dictionary<string, (string settingFile, string settingId)> ParseAndCreateRequirementReferences(IDcmStoreConnection dcmConnection)
        {
            var dependencyUris = new Dictionary<string, (string, string)>();
            using var reader = XmlReaderExtensions.CreateContentOnly(new StringReader(RequirementReferences!));
            if (reader.IsOnElement("RequirementReferences") || reader.ReadToFollowing("RequirementReferences"))
            {
                while (reader.IsOnElement("GlobalSettings") || reader.ReadToFollowing("GlobalSettings"))
                {
                    if (!reader.IsOnElement("DisplayName") && !reader.ReadToFollowing("DisplayName"))
                    {
                        throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                    }

                    var displayName = reader.GetAttribute("Text");
                    if (displayName == null)
                    {
                        throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                    }

                    // Prefix tests ignore case; "RegSetting" and "RegistryKey" differ after "Reg",
                    // so neither hides the other, and a name such as "FileVersion" takes the File
                    // branch.
                    if (displayName.StartsWith("RegSetting", StringComparison.OrdinalIgnoreCase))
                    {
                        var (settingFile, settingId) = dcmConnection.CreateGlobalRegistrySetting(reader, displayName);
                        dependencyUris.Add(displayName, (settingFile, settingId));
                    }
                    else if (displayName.StartsWith("RegistryKey", StringComparison.OrdinalIgnoreCase))
                    {
                        var (settingFile, settingId) = dcmConnection.CreateGlobalRegistryKey(reader, displayName);
                        dependencyUris.Add(displayName, (settingFile, settingId));
                    }
                    else if (displayName.StartsWith("Folder", StringComparison.OrdinalIgnoreCase))
                    {
                        var (settingFile, settingId) = dcmConnection.CreateGlobalFolderSetting(reader, displayName);
                        dependencyUris.Add(displayName, (settingFile, settingId));
                    }
                    else if (displayName.StartsWith("File", StringComparison.OrdinalIgnoreCase))
                    {
                        var (settingFile, settingId) = dcmConnection.CreateGlobalFileSetting(reader, displayName);
                        dependencyUris.Add(displayName, (settingFile, settingId));
                    }
                    else
                    {
                        throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                    }
                }
            }

            return dependencyUris;
        }

        /// <summary>
        /// Stops and returns false at the first DownloadUrl lacking Name, Digest or Architectures,
        /// leaving earlier entries in Installers. Clearing first keeps repeated calls from
        /// duplicating entries.
        /// </summary>
        internal bool ParseInstallers()
        {
            Installers.Clear();
            using var reader = XmlReaderExtensions.CreateContentOnly(new StringReader(Downloads!));
            while (reader.ReadToFollowing("DownloadUrl"))
            {
                var name = reader.GetAttribute("Name");
                var id = reader.GetAttributeAsInt32("Id");
                var filename = reader.GetAttribute("Filename");
                var digest = reader.GetAttribute("Digest");
                // The TryCreate result is ignored, so a missing or relative Url yields a null
                // DownloadUrl instead of a failure.
                Uri.TryCreate(reader.GetOptionalAttributeAsString("Url"), UriKind.Absolute, out var uri);
                // Split on commas without trimming, so "x86, x64" gives "x86" and " x64".
                var architectures = reader.GetAttribute("Architectures")?.Split(',');
                if (string.IsNullOrEmpty(name) ||
                    string.IsNullOrEmpty(digest) ||
                    architectures == null)
                {
                    Logging.WriteLog(Resources.FailedToParseInstaller_1, Name);
                    return false;
                }

                // For ContentFolder "C:\Content" and name "setup", the path is
                // C:\Content\<id>\setup, where "D" formats the GUID with hyphens and no braces. A
                // null ContentFolder makes Path.Combine throw.
                var folderPath = Path.Combine(ContentFolder, ApplicationId.ToString("D", CultureInfo.InvariantCulture), name);

                Installers.Add(
                    new ApplicationDownloadableContent
                    {
                        Name = name,
                        Id = id,
                        DownloadUrl = uri,
                        ContentLocation = folderPath,
                        Digest = digest,
                        Filename = filename,
                        TargetArchitecture = architectures
                    }
                );
            }

            return true;
        }

        /// <summary>
        /// Unlike the DCM variant, this creates nothing. It copies each GlobalSettings element
        /// whole and reads its DisplayName through a separate reader over that copy, so the outer
        /// reader does not stop inside the element. A missing RequirementReferences gives an empty
        /// map, and duplicate names throw from Add.
        /// </summary>
        internal Dictionary<string, string> ParseRequirementReferences()
        {
            var dependencyUris = new Dictionary<string, string>();

            using var reader = XmlReaderExtensions.CreateContentOnly(new StringReader(RequirementReferences!));
            if (!(reader.IsOnElement("RequirementReferences") || reader.ReadToFollowing("RequirementReferences")))
            {
                return dependencyUris;
            }

            while (reader.IsOnElement("GlobalSettings") || reader.ReadToFollowing("GlobalSettings"))
            {
                // ReadOuterXml moves the outer reader past the element, so the loop's IsOnElement
                // test catches an adjacent GlobalSettings.
                var content = reader.ReadOuterXml();
                using var settingReader = XmlReaderExtensions.CreateContentOnly(new StringReader(content));
                if (!settingReader.IsOnElement("DisplayName") && !settingReader.ReadToFollowing("DisplayName"))
                {
                    throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                }

                var displayName = settingReader.GetAttribute("Text");
                if (displayName == null)
                {
                    throw new ApplicationParsingException(Resources.ErrorParseRequirements);
                }

                dependencyUris.Add(displayName, content);
            }

            return dependencyUris;
        }
    }
}
