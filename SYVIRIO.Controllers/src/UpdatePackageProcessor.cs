/*
 * Processing runs on the thread pool. ProcessPackageAsync settles the action and hands it to
 * Process, which connects the publisher when needed and then either expires the package or writes
 * its XML fragment to a temporary file that an UpdatePublisher uses to revise or publish it. The
 * temporary file and the per-package source folder are deleted whether the publish succeeds or
 * throws. After a successful action the package info is read back from the update server.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Carries out one required action for a package on the publisher's update server: publishes it (with its content,
    /// or as metadata only), revises it or expires it, and reads back the revision the server holds. The package's
    /// content is the deployment folder, with the catalog file, and the package's downloaded files. Failures come out
    /// as BuilderException, whose message names the package.
    /// </summary>
    public sealed class UpdatePackageProcessor
    {
        private readonly string _catalogFileName;
        private readonly string _deploymentFolder;
        /// <summary>
        /// Shared publisher; its server connection is made on first use and then kept for later
        /// packages.
        /// </summary>
        private readonly PackagePublisher _packagePublisher;

        /// <summary>
        /// catalogFileName and deploymentFolder are not checked; deploymentFolder names a folder
        /// under the temp path.
        /// </summary>
        public UpdatePackageProcessor(PackagePublisher packagePublisher, string catalogFileName, string deploymentFolder)
        {
            Argument.NotNull(packagePublisher, nameof(packagePublisher));
            _packagePublisher = packagePublisher;
            _catalogFileName = catalogFileName;
            _deploymentFolder = deploymentFolder;
        }

        /// <summary>
        /// A null action takes the action from the package: a revision when it is on the server, else a publish.
        /// </summary>
        public Task ProcessPackageAsync(PackageInfo packageInfo, STContentDerivedAction action)
        {
            Argument.NotNull(packageInfo, nameof(packageInfo));
            // An explicit action wins even when it is None. Example: a null action for a package
            // already in WSUS yields Revise; one not yet in WSUS yields Publish.
            var requiredAction = action?.Action ?? (packageInfo.IsInWsus ? RequiredAction.Revise : RequiredAction.Publish);
            // The blocking server and file work runs on a pool thread, and its exceptions surface
            // when the returned task is awaited.
            return Task.Run(() => Process(packageInfo, requiredAction));
        }

        private void Process(PackageInfo packageInfo, RequiredAction requiredAction)
        {
            // None and Unknown need no work, so they return before any connection attempt.
            if (requiredAction == RequiredAction.None || requiredAction == RequiredAction.Unknown)
            {
                return;
            }

            // Connect is tried only when no server is held; a failed connect throws before any
            // file is written.
            if (_packagePublisher.UpdateServer == null && !_packagePublisher.Connect())
            {
                throw new BuilderException($"No update server for {packageInfo.PackageId:D}: {_packagePublisher.ConnectionInfo}");
            }

            if (requiredAction == RequiredAction.Remove)
            {
                // Remove expires the revision and reloads the package state without any temp
                // files; it sits outside the try, so its errors are not wrapped.
                _packagePublisher.ExpirePackage(new UpdateRevisionId(packageInfo.PackageId));
                _packagePublisher.UpdatePackageFromUpdateServer(packageInfo);
                return;
            }

            // GetTempFileName creates an empty file on disk, which the finally block deletes.
            var sdpFile = Path.GetTempFileName();
            // Example: deployment folder Deploy and a package id give {temp}\Deploy\{package id in
            // D form}.
            var sourcePath = Path.Combine(Path.GetTempPath(), _deploymentFolder, packageInfo.PackageId.ToString("D"));
            try
            {
                File.WriteAllText(sdpFile, packageInfo.XmlFragment);
                using (var publisher = new UpdatePublisher(_packagePublisher.UpdateServer, sdpFile))
                {
                    switch (requiredAction)
                    {
                        case RequiredAction.Revise:
                        // Each of these three actions is carried out as a revision of the package.
                        case RequiredAction.NewRevisionRequired:
                        case RequiredAction.RevisionOnly:
                            publisher.RevisePackage();
                            break;
                        default:
                            // Every other action publishes; only the three metadata actions set
                            // MetadataOnly, so PublishMetadataOnly gives true and Publish gives
                            // false.
                            publisher.MetadataOnly = requiredAction == RequiredAction.MetaData ||
                                                     requiredAction == RequiredAction.PublishMetadataOnly ||
                                                     requiredAction == RequiredAction.RepublishMetadataOnly;
                            Directory.CreateDirectory(sourcePath);
                            var catalogFile = Path.Combine(PropertiesController.DataFilesLocation, _catalogFileName);
                            // The catalog file is optional; when present it is copied into the
                            // source folder, replacing any earlier copy.
                            if (File.Exists(catalogFile))
                            {
                                File.Copy(catalogFile, Path.Combine(sourcePath, _catalogFileName), true);
                            }

                            // The downloaded files are passed only when their folder exists;
                            // otherwise null goes in their place.
                            publisher.PublishPackage(sourcePath,
                                Directory.Exists(packageInfo.AdditionalFilesPath) ? packageInfo.AdditionalFilesPath : null, null, null);
                            break;
                    }
                }
            }
            catch (Exception ex) when (!ex.IsCritical() && !(ex is BuilderException))
            {
                // Critical exceptions and BuilderException pass through unchanged; any other is
                // wrapped, e.g. "Publish of {id} failed: {message}", keeping the original as inner
                // exception.
                throw new BuilderException($"{requiredAction} of {packageInfo.PackageId:D} failed: {ex.Message}", ex);
            }
            finally
            {
                // Runs after success and failure alike, so the temp file and source folder are
                // removed even when publishing throws.
                File.Delete(sdpFile);
                if (Directory.Exists(sourcePath))
                {
                    Directory.Delete(sourcePath, true);
                }
            }

            // Reached only when revise or publish did not throw; the update is refreshed before
            // the package info is copied back from the server.
            _packagePublisher.RefreshUpdate(packageInfo.PackageId);
            _packagePublisher.UpdatePackageFromUpdateServer(packageInfo);
        }
    }
}
