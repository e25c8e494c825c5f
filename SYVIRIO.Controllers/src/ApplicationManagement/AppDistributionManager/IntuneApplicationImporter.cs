/*
 * Turns one application's catalog data into Intune Win32 apps, one per installer, pairing the
 * installer at index i with the i-th DeploymentType element of the deployment XML. For each pair,
 * CreateWin32Application builds the app description from that element and the connection creates
 * the app. UploadContentAsync then packages, uploads and commits the installer, and only after
 * that are assignments made. The first failed upload stops the loop. Records of apps already
 * created are saved in a finally block, and the application's status moves from importing to
 * success or failure when no exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.Graph;
using MELRERO.Core.Xml;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using DCM = Microsoft.SystemsManagementServer.DesiredConfigurationManagement;

namespace SYVIRIO.Controllers.ApplicationManagement.AppDistributionManager
{
    /// <summary>
    /// Uploads one application to Intune: one Win32 app per installer, built from the deployment
    /// type at the installer's place. Each app is created first, then its installer is packaged,
    /// uploaded to the storage Intune gives, committed and assigned.
    /// </summary>
    internal sealed class IntuneApplicationImporter
    {
        /// <summary>
        /// The one Intune connection used for every request this importer makes: app creation,
        /// content upload, commit and assignment.
        /// </summary>
        private readonly AzureConnection _connection;

        internal IntuneApplicationImporter(AzureConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// True when every installer was uploaded and committed; the application's status and the
        /// records of the apps created are saved either way.
        /// </summary>
        internal async Task<bool> CreateApplicationsAsync(ApplicationData applicationData, CancellationToken cancellationToken)
        {
            // The status is set before any parsing, so an exception thrown below leaves the
            // application marked as importing unless a caller changes it.
            await ApplicationController.SetStatusAsync(applicationData, ImportStatus.ImportingToIntune, cancellationToken).ConfigureAwait(false);
            // Requirement references are parsed once and shared by every installer's rule
            // conversion.
            var requirementReferences = applicationData.ParseRequirementReferences();
            var deploymentTypes = new List<string>();
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(applicationData.DeploymentData)))
            {
                // ReadOuterXml leaves the reader on the node after the element, which may already
                // be the next DeploymentType. IsOnElement takes that one; ReadToFollowing alone
                // would move past it and skip it.
                while (xml.IsOnElement("DeploymentType") || xml.ReadToFollowing("DeploymentType"))
                {
                    deploymentTypes.Add(xml.ReadOuterXml());
                }
            }

            // Installers and deployment types are matched by position. With 3 installers and 2
            // deployment types this throws before any app is created; extra deployment types are
            // ignored.
            if (deploymentTypes.Count < applicationData.Installers.Count)
            {
                throw new ApplicationParsingException(Properties.Resources.ErrorParseApplicationData);
            }

            var created = new List<IntuneApplicationAccessor>();
            var success = true;
            try
            {
                // The loop stops after the first installer whose upload fails, so apps for later
                // installers are not created.
                for (var i = 0; i < applicationData.Installers.Count && success; i++)
                {
                    var installer = applicationData.Installers[i];
                    // The app is created in Intune before any content exists for it, because the
                    // upload needs its id.
                    var application = (Win32LobApp)await _connection.AddApplicationAsync(CreateWin32Application(applicationData, installer, deploymentTypes[i], requirementReferences)).ConfigureAwait(false);
                    // The record is added right after creation, so the finally block saves it even
                    // if the upload below fails or throws.
                    created.Add(new IntuneApplicationAccessor(application.Id, applicationData.ApplicationId, application.DisplayName, installer.Id));
                    success = await UploadContentAsync(application, installer).ConfigureAwait(false);
                    // Assignments are made only after a successful upload, and only when the
                    // assignments map has an entry for this installer's id.
                    if (success && applicationData.Assignments.TryGetValue(installer.Id, out var assignments))
                    {
                        await _connection.CreateWin32ApplicationAssignmentsAsync(assignments, application.Id).ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                // This runs on success, on failure and when an exception escapes, so every app
                // created in Intune is recorded locally.
                using (var repository = new IntuneApplicationRepository())
                {
                    await repository.SaveApplicationsAsync(created.ToArray(), cancellationToken).ConfigureAwait(false);
                }
            }

            if (success)
            {
                // The imported version moves to the latest only when every installer succeeded;
                // after a failure it keeps its earlier value.
                applicationData.IntuneImportedVersion = applicationData.LatestVersion;
                Logging.WriteLog("{0}: {1} ({2})", Properties.Resources.SuccessIntune, applicationData.Name, string.Join(", ", created.Select(item => item.IntuneId)));
            }

            // Reached only when no exception escaped; the status saved here is the last one this
            // method sets.
            await ApplicationController.SetStatusAsync(applicationData, success ? ImportStatus.SuccessIntune : ImportStatus.FailureIntune, cancellationToken).ConfigureAwait(false);
            return success;
        }

        /// <summary>
        /// Reads the same deployment XML twice: first for the title, install arguments and
        /// detection method in document order, then a full scan for command lines, exit codes and
        /// requirement rules.
        /// </summary>
        private static Win32LobApp CreateWin32Application(ApplicationData applicationData, ApplicationDownloadableContent installer, string deploymentData, Dictionary<string, string> requirementReferences)
        {
            var scriptInstaller = new ScriptInstaller();
            string title;
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(deploymentData)))
            {
                // The first Title element in the deployment type gives the suffix of the display
                // name.
                xml.ReadToFollowing("Title");
                title = xml.ReadElementContentAsString();
                // Args is looked for only after an InstallAction element, and its subtree is read
                // on its own so the parser cannot move the outer reader past it.
                if (xml.ReadToFollowing("InstallAction") && xml.ReadToFollowing("Args"))
                {
                    using (var args = xml.ReadSubtree())
                    {
                        scriptInstaller.ParseArguments(args);
                    }
                }

                // Detection is parsed from wherever the reader stopped after the title and
                // arguments.
                scriptInstaller.ParseDetectionMethod(xml);
            }

            var requirements = new List<Win32LobAppRequirement>();
            var returnCodes = new List<Win32LobAppReturnCode>();
            // A second reader is needed because the first has already moved forward past elements
            // the scan below must see.
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(deploymentData)))
            {
                while (xml.Read())
                {
                    if (xml.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    switch (xml.LocalName)
                    {
                        case "InstallCommandLine":
                            scriptInstaller.InstallCommandLine = xml.ReadElementContentAsString();
                            break;
                        case "UninstallCommandLine":
                            scriptInstaller.UninstallCommandLine = xml.ReadElementContentAsString();
                            break;
                        // An exit code is kept only when Code parses as an integer in the
                        // invariant culture and a Class attribute is present; any other ExitCode
                        // element is skipped.
                        case "ExitCode" when int.TryParse(xml.GetAttribute("Code"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var code) && xml.GetAttribute("Class") is string exitCodeClass:
                            returnCodes.Add(new Win32LobAppReturnCode { ReturnCode = code, Type = exitCodeClass.ToExitCodeClass().ToWin32ReturnCode() });
                            break;
                        case "Rule":
                            // Each Rule subtree is turned into a requirement rule through the
                            // references parsed from the application data.
                            using (var rule = xml.ReadSubtree())
                            {
                                requirements.Add(DCM.Rules.Rule.GetRule(rule).ToWin32Requirement(requirementReferences));
                            }

                            break;
                    }
                }
            }

            // For an application named "App" and a title "x64", the display name is "App - x64".
            // An installer file "setup.msi" gives FileName "setup.intunewin", while SetupFilePath
            // keeps "setup.msi". The app runs as the user only for the User execution context and
            // as the system for any other.
            return new Win32LobApp
            {
                DisplayName = applicationData.Name + " - " + title,
                Description = applicationData.Name,
                Publisher = applicationData.Vendor,
                DisplayVersion = applicationData.LatestVersion,
                FileName = Path.GetFileNameWithoutExtension(installer.Filename) + ".intunewin",
                SetupFilePath = installer.Filename,
                InstallCommandLine = scriptInstaller.InstallCommandLine,
                UninstallCommandLine = scriptInstaller.UninstallCommandLine,
                InstallExperience = new Win32LobAppInstallExperience
                {
                    RunAsAccount = scriptInstaller.ExecutionContext == Microsoft.ConfigurationManagement.ApplicationManagement.ExecutionContext.User ? RunAsAccountType.User : RunAsAccountType.System,
                },
                DetectionRules = new[] { ToWin32Detection(scriptInstaller) },
                RequirementRules = requirements,
                ReturnCodes = returnCodes,
            };
        }

        /// <summary>
        /// A detection script is passed on as it is; an enhanced detection method can be passed on
        /// only when it detects an MSI product code.
        /// </summary>
        private static Win32LobAppDetection ToWin32Detection(ScriptInstaller installer)
        {
            // Script text is encoded as UTF-8, then Base64, and signature checking is turned off.
            if (installer.DetectionMethod == DetectionMethod.Script)
            {
                return new Win32LobAppPowerShellScriptDetection
                {
                    ScriptContent = Convert.ToBase64String(Encoding.UTF8.GetBytes(installer.DetectionScript.Text)),
                    EnforceSignatureCheck = false,
                    RunAs32Bit = installer.DetectionScript.RunAs32Bit,
                };
            }

            // Any method other than a script is read from the enhanced detection XML, and the
            // first ProductCode element found is used, trimmed.
            using (var xml = XmlReaderExtensions.CreateContentOnly(new StringReader(installer.EnhancedDetectionMethod.Xml)))
            {
                if (xml.ReadToFollowing("ProductCode"))
                {
                    return new Win32LobAppProductCodeDetection { ProductCode = xml.ReadElementContentAsString().Trim() };
                }
            }

            // An enhanced detection with no ProductCode cannot be expressed, so the whole
            // application fails to parse.
            throw new ApplicationParsingException(Properties.Resources.ErrorParseDetection);
        }

        /// <summary>
        /// Packages the installer, then adds its encrypted package as the app's content file,
        /// uploads it and commits it with its encryption information.
        /// </summary>
        private async Task<bool> UploadContentAsync(Win32LobApp application, ApplicationDownloadableContent installer)
        {
            // The content version is requested before any local packaging, so a false return below
            // comes after it was created.
            var contentId = await _connection.CreateContentVersionAsync(application.Id).ConfigureAwait(false);
            // Short-circuits: the Intune file is generated only when cleaning the source directory
            // succeeded.
            if (!installer.CleanSourceDirectory() || !await installer.GenerateIntuneFileAsync().ConfigureAwait(false))
            {
                return false;
            }

            var metadataPath = installer.ExtractIntuneMetadata();
            if (string.IsNullOrEmpty(metadataPath))
            {
                return false;
            }

            // With a null XmlResolver, the metadata file cannot pull in external resources while
            // loading.
            var metadata = new XmlDocument { XmlResolver = null };
            metadata.Load(metadataPath);
            var info = metadata.DocumentElement;
            // The package to extract is named by the metadata's FileName element.
            var packagePath = installer.ExtractIntunePackage(info?["FileName"]?.InnerText ?? string.Empty);
            if (string.IsNullOrEmpty(packagePath))
            {
                return false;
            }

            var encryption = info["EncryptionInfo"];
            // Decodes one Base64 child of EncryptionInfo; the values are passed to the commit
            // untouched.
            byte[] Bytes(string name) => Convert.FromBase64String(encryption?[name]?.InnerText ?? string.Empty);
            var encryptionInfo = new FileEncryptionInfo
            {
                EncryptionKey = Bytes("EncryptionKey"),
                MacKey = Bytes("MacKey"),
                InitializationVector = Bytes("InitializationVector"),
                Mac = Bytes("Mac"),
                ProfileIdentifier = encryption?["ProfileIdentifier"]?.InnerText,
                FileDigest = Bytes("FileDigest"),
                FileDigestAlgorithm = encryption?["FileDigestAlgorithm"]?.InnerText,
            };

            // The encrypted size is the extracted package's length on disk. The unencrypted size
            // comes from the metadata and is parsed in the invariant culture.
            var encryptedSize = new FileInfo(packagePath).Length;
            var file = await _connection.AddInitialMobileAppContentAsync(
                new MobileAppContentFile
                {
                    Name = installer.IntuneFilename,
                    Size = long.Parse(info["UnencryptedContentSize"]?.InnerText ?? "0", CultureInfo.InvariantCulture),
                    SizeEncrypted = encryptedSize,
                    IsDependency = false,
                },
                application.Id,
                contentId).ConfigureAwait(false);
            // The file must finish its first processing before its storage address can be used; a
            // null result ends the upload with false.
            file = await _connection.WaitForInitialFileProcessingAsync(application, contentId, file.Id).ConfigureAwait(false);
            // Each step runs only when the one before succeeded: processing, then the upload to
            // the storage address, then the commit with the encryption information.
            return file != null
                && await _connection.UploadFileToAzureStoreAsync(file.AzureStorageUri, packagePath, application, contentId, file.Id, encryptedSize).ConfigureAwait(false)
                && await _connection.CommitMobileAppContentAsync(application, contentId, file.Id, encryptionInfo).ConfigureAwait(false);
        }
    }
}
