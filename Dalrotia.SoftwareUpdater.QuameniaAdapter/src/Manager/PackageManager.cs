/*
 * Wraps a DeploymentPackager tied to one catalog directory to look up a patch's download details,
 * check an installer file's signature, and build a deployment package zip for one or many patches.
 * Each public method first checks its arguments and throws ArgumentNullException if one is bad. It
 * then creates a new packager for that one call and disposes of it before returning. A
 * PackagerException is caught and reported in PackagingResults.Error rather than thrown. Both
 * packaging methods pass their work to PackagerScheduler, which builds the manifest, the reboot
 * options and the quiet install parameters, and then writes the zip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging;
using NLog;
using MELRERO.Deployment.Packaging;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager
{
    public class PackageManager : IPackageManager
    {
        /// <summary>
        /// Catalog directory from the constructor, given to every DeploymentPackager this class
        /// creates.
        /// </summary>
        private readonly string _catalogPath;
        /// <summary>
        /// Service-pack flag passed into every PatchSpecifier this class builds.
        /// </summary>
        private readonly bool _isServicePack;

        /// <summary>
        /// The machine name and MachineIdentifier are passed together to each PackageManifest that
        /// PackagerScheduler creates.
        /// </summary>
        private readonly string _machineName = "localhost";
        private const int MachineIdentifier = 127001;
        /// <summary>
        /// A relative path, so where it points depends on the process's current working directory
        /// when Build runs.
        /// </summary>
        private const string StagingDirectory = @".\";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <param name="catalogPath">The Path to the catalog directory</param>
        public PackageManager(string catalogPath)
        {
            _catalogPath = catalogPath;
        }

        /// <summary>
        /// Get a reference to the download url
        /// </summary>
        /// <param name="patchIdInput">The path id of the patch being packaged</param>
        /// <param name="languageId">The language to be packaged</param>
        /// <returns>A reference to the download url that can be hosted locally</returns>
        public PackagingResults GetDownloadInformation(string patchIdInput, int languageId)
        {
            if (string.IsNullOrEmpty(patchIdInput))
            {
                throw new ArgumentNullException("patchIdInput");
            }

            // A languageId of -1 is treated as a missing language and rejected in the same way as
            // a null argument.
            if (languageId == -1)
            {
                throw new ArgumentNullException("languageId");
            }

            var packagingResults = new PackagingResults();

            try
            {
                var patchIdentifier = Guid.Empty;
                // An id that is not a Guid is reported in Error instead of throwing, and the
                // result comes back with no PatchId or DownloadInformation set.
                if (Guid.TryParse(patchIdInput, out patchIdentifier) == false)
                {
                    packagingResults.Error = "Unable to parse patch id";
                    return packagingResults;
                }

                var patchSpecifier = new PatchSpecifier(patchIdentifier, _isServicePack, languageId);
                // The packager is built for this one specifier only, with an empty sequence and
                // empty strings for its other inputs, and the using block disposes of it once the
                // lookup is done.
                using (var packager = new DeploymentPackager(Guid.NewGuid(), _catalogPath, Enumerable.Empty<string>(), new[] { patchSpecifier },
                                                             string.Empty, string.Empty, false))
                {
                    var fileInformation = packager.RetrieveDownloadInformation(patchSpecifier);
                    packagingResults.PatchId = patchIdentifier;
                    // If DownloadUri is null, the null-conditional leaves VendorUri null; size,
                    // vendor-signed flag and local file name are copied as the packager returns
                    // them.
                    packagingResults.DownloadInformation = new DownloadInformation()
                    {
                        VendorUri = fileInformation.DownloadUri?.ToString(),
                        FileSize = fileInformation.FileSize,
                        IsSignedByVendor = fileInformation.IsSignedByVendor,
                        LanguageCalvavexFilename = fileInformation.LocalFileName
                    };
                }
            }
            catch (PackagerException ex)
            {
                // Only PackagerException is caught here. Concatenating ex puts the whole exception
                // text, including its stack trace, into Error.
                packagingResults.Error = "Failed to create packager due to error " + ex;
            }

            return packagingResults;
        }

        /// <summary>
        /// Check if the patch installer file has a valid signature
        /// </summary>
        /// <param name="patchIdInput">The path id of the patch being packaged</param>
        /// <param name="languageId">The language to be packaged</param>
        /// <param name="installerFilePath">Local copy of the installer file</param>
        /// <returns>True if patch signature is valid, otherwise false.</returns>
        public PackagingResults IsPatchSignatureValid(string patchIdInput, int languageId, string installerFilePath)
        {
            if (string.IsNullOrEmpty(patchIdInput))
            {
                throw new ArgumentNullException("patchIdInput");
            }

            if (languageId == -1)
            {
                throw new ArgumentNullException("languageId");
            }

            if (string.IsNullOrEmpty(installerFilePath))
            {
                throw new ArgumentNullException("installerFilePath");
            }

            var packagingResults = new PackagingResults();
                
            try
            {
                var patchIdentifier = Guid.Empty;
                // As in GetDownloadInformation, a bad id returns early and IsSignatureValid keeps
                // its default value.
                if (Guid.TryParse(patchIdInput, out patchIdentifier) == false)
                {
                    packagingResults.Error = "Unable to parse patch id";
                    return packagingResults;
                }

                var patchSpecifier = new PatchSpecifier(patchIdentifier, _isServicePack, languageId);
                // A packager scoped to this one signature check; it is disposed of before the
                // result is returned.
                using (var packager = new DeploymentPackager(Guid.NewGuid(), _catalogPath, new List<string>(), new[] { patchSpecifier },
                                                             string.Empty, string.Empty, false))
                {
                    packagingResults.IsSignatureValid = packager.IsPatchFileSignatureValid(patchSpecifier, installerFilePath);
                }
            }
            catch (PackagerException ex)
            {
                // Exceptions other than PackagerException are not caught and reach the caller.
                packagingResults.Error = "Failed to create packager due to error " + ex;
            }

            return packagingResults;
        }

        /// <summary>
        /// Packages a vendor patch and all the content that is found within with the calvavex certificate.
        /// </summary>
        /// <param name="patchId">The patch id of the patch being packaged</param>
        /// <param name="languageId">The language to be packaged</param>
        /// <param name="packagezipFilename">The package zip filename</param>
        public PackagingResults StartPackaging(string patchId, int languageId, string packagezipFilename)
        {
            if (string.IsNullOrEmpty(patchId))
            {
                throw new ArgumentNullException("patchId");
            }

            if (languageId == -1)
            {
                throw new ArgumentNullException("languageId");
            }

            if (string.IsNullOrEmpty(packagezipFilename))
            {
                throw new ArgumentNullException("packagezipFilename");
            }

            // PackagingResult is created up front, so PackageFile can be set on success without a
            // null check.
            var packagingResults = new PackagingResults
                                   {
                                       PackagingResult = new Patch.Entities.Models.Packaging.PackagingResult()
                                   };

            try
            {
                // new Guid throws FormatException for a malformed id. The general catch below
                // turns that into an "Unhandled exception" Error instead of throwing it.
                var patchIdentifier = new PatchSpecifier(new Guid(patchId), _isServicePack, languageId);
                PackagerScheduler(packagezipFilename, new List<PatchSpecifier>() { patchIdentifier });

                // PackageFile is set only after PackagerScheduler returns. If packaging fails,
                // PackageFile stays unset and Error holds the reason.
                packagingResults.PackagingResult.PackageFile = packagezipFilename;
            }
            catch (PackagerException ex)
            {
                packagingResults.Error = "Failed to create packager due to error " + ex;
            }
            catch (Exception ex)
            {
                packagingResults.Error = "Unhandled exception " + ex;
            }

            return packagingResults;
        }

        /// <summary>
        /// Packages multiple vendor patches and all the content that is found within with the calvavex certificate.
        /// </summary>
        /// <param name="patchCount">Number of vendor patches being packaged</param>
        /// <param name="patchIds">The patch ids of the patches being packaged</param>
        /// <param name="regions">Packaged languages (region ids)</param>
        public PackagingResults StartPackagingEx(int patchCount, string[] patchIds, int[] regions,
                                                 string packagezipFilename)
        {
            // patchIds is checked before patchCount because patchCount is compared against the
            // length of patchIds.
            if (patchIds == null || !patchIds.Any())
            {
                throw new ArgumentNullException("patchIds");
            }

            // patchCount must equal the number of ids exactly. For example, three ids with a
            // patchCount of 2 throws. patchCount serves only as this cross-check.
            if (patchCount <= 0 || patchCount != patchIds.Count())
            {
                throw new ArgumentNullException("patchCount");
            }

            // The regions apply to every patch and are not paired one-to-one with ids, so the two
            // arrays' lengths do not need to match.
            if (regions == null || regions.Count() == 0)
            {
                throw new ArgumentNullException("regions");
            }

            if (string.IsNullOrEmpty(packagezipFilename))
            {
                throw new ArgumentNullException("packagezipFilename");
            }

            var packagingResults = new PackagingResults
            {
                PackagingResult = new Patch.Entities.Models.Packaging.PackagingResult()
            };

            var patches = new List<PatchSpecifier>();
            // Builds every pairing of id and region, ordered by patch and then by region. For
            // example, ids A and B with regions 1033 and 1031 give A/1033, A/1031, B/1033 and
            // B/1031. The Guids are parsed here, before the try block, so a malformed id throws
            // FormatException to the caller.
            foreach (var patchId in patchIds)
            {
                patches.AddRange(regions.Select(languageId => new PatchSpecifier(new Guid(patchId), _isServicePack, languageId)));
            }

            try
            {
                PackagerScheduler(packagezipFilename, patches);

                packagingResults.PackagingResult.PackageFile = packagezipFilename;
            }
            catch (PackagerException ex)
            {
                // Unlike StartPackaging, only ex.Message is kept, and the same text is also copied
                // into PackagingResult.Status.
                packagingResults.Error = $"Unable to initialize packager due to error {ex.Message}";
                packagingResults.PackagingResult.Status = packagingResults.Error;
            }
            catch (Exception ex)
            {
                // Catches every other exception thrown by PackagerScheduler, appends the full
                // exception text, and copies that text into Status as well.
                packagingResults.Error = $"Unable to parse patch id {ex}";
                packagingResults.PackagingResult.Status = packagingResults.Error;
            }

            return packagingResults;
        }

        /// <summary>
        /// Builds one package zip from the given specifiers. Nothing is caught here, so failures
        /// from the packager, the manifest or Build surface in the calling method's catch blocks.
        /// </summary>
        private void PackagerScheduler(string packagezipFilename, List<PatchSpecifier> patches)
        {
            using (var packager = new DeploymentPackager(
                Guid.NewGuid(), 
                _catalogPath, 
                Enumerable.Empty<string>(),
                patches, 
                string.Empty, 
                string.Empty, 
                false))
            {
                var packagePatches = new List<PackagerPatch>();

                // Each specifier becomes one PackagerPatch, with null as the first argument and 1
                // as the third, in the same order as patches.
                patches.ForEach(p => packagePatches.Add(new PackagerPatch(null, p, 1)));
                
                var manifest = new PackageManifest(_machineName, MachineIdentifier,
                                                   packagePatches);

                //set installation params
                string username = string.Empty;
                // The current Windows account name is read for the reboot options, and the
                // identity is disposed of right after reading it.
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    username = identity.Name;
                }

                var now = DateTime.Now;
                // Drops the sub-second part of the local time and adds five minutes, so
                // 14:03:27.812 becomes 14:08:27.
                var scheduleTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddMinutes(5);

                // Keeps the current power state, schedules for scheduleTime, and sets force-action
                // timings of 120, 60, 10 and 1 minutes with two true flags. The request is made as
                // ThirdParty under the current user name with this title.
                var rebootOptions = new SafeRebootOptions(
                    PowerState.PreserveCurrent,
                    new ScheduleActionOptions(scheduleTime),
                    new ForceActionOptions(
                        new ScheduleActionOptions(TimeSpan.FromMinutes(120)),
                        TimeSpan.FromMinutes(60),
                        TimeSpan.FromMinutes(10),
                        true,
                        true,
                        TimeSpan.FromMinutes(1)),
                    SafeRebootRequestor.ThirdParty,
                    username,
                    "Dalrotia Software Updater"
                    );

                // Installs in quiet mode with the reboot options attached, flagged so the reboot
                // happens only if required.
                var installParams = new InstallationParameters
                                    {
                                        QuietMode = true,
                                        PostDeploymentRebootOptions = rebootOptions,
                                        PostDeployRebootOnlyIfRequired = true
                                    };
                
                // Logs the quiet flag, the reboot-only-if-required flag and the dialog title read
                // back from rebootOptions before Build writes the zip into the staging directory.
                Logger.Info(
                    $"PackagerScheduler(): InstallationParameters: QuiteMode ={installParams.QuietMode}, PostDeployRebootOnlyIfRequired= {installParams.PostDeployRebootOnlyIfRequired}, SafeRebootTitle = {rebootOptions.DialogTitleText}");

                //create the package
                packager.Build(
                    manifest, 
                    installParams,
                    null,
                    StagingDirectory,
                    packagezipFilename);
            }
        }
    }
}
