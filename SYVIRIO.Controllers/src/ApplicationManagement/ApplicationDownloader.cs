/*
 * Downloads installer content for a set of applications one at a time, recording status through
 * ApplicationController.SetStatusAsync before and after each. DownloadInstallersAsync parses the
 * installers from the stored download XML. Any installer that fails verification either falls back
 * to files already in the content folder, when it is not downloadable or the run is disconnected,
 * or is downloaded and verified again. Only applications whose installers all pass are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.ApplicationManagement;

/// <summary>
///     The downloader used to deal with downloadable content asynchronously
/// </summary>
public sealed class ApplicationDownloader
{
    private readonly IReadOnlyCollection<ApplicationData> _applications;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="applications">The list of applications to download</param>
    public ApplicationDownloader(IReadOnlyCollection<ApplicationData> applications)
    {
        _applications = applications;
    }

    /// <summary>
    ///     Downloads the <see cref="_applications" />
    /// </summary>
    /// <param name="runDisconnected">When true does not download new versions of the installers</param>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>The application data where the content was successfully downloaded</returns>
    public async Task<List<ApplicationData>> DownloadApplicationsAsync(bool runDisconnected, CancellationToken cancellationToken)
    {
        var readyToImport = new List<ApplicationData>();
        foreach (var application in _applications)
        {
            // The finally block replaces this with FinishedDownloading or FailedDownloading, even
            // when an uncaught exception then propagates.
            await ApplicationController.SetStatusAsync(application, ImportStatus.Downloading, cancellationToken).ConfigureAwait(false);
            var success = false;
            try
            {
                success = await DownloadInstallersAsync(application, runDisconnected, cancellationToken).ConfigureAwait(false);
                if (success)
                {
                    readyToImport.Add(application);
                }
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or ApplicationParsingException)
            {
                success = false;
                Logging.WriteLog(e);
                // The continue still runs the finally block, so the failure status is recorded.
                continue;
            }
            finally
            {
                await ApplicationController.SetStatusAsync(application, success ? ImportStatus.FinishedDownloading : ImportStatus.FailedDownloading, cancellationToken).ConfigureAwait(false);
            }
        }

        return readyToImport;
    }

    /// <summary>
    ///     Downloads all installers for <paramref name="application" />
    /// </summary>
    private static async Task<bool> DownloadInstallersAsync(ApplicationData application, bool runDisconnected, CancellationToken cancellationToken)
    {
        // The first failing step ends the application, and the installers after it are not
        // processed.
        if (!application.ParseInstallers())
        {
            return false;
        }

        foreach (var installer in application.Installers)
        {
            if (!installer.CleanSourceDirectory())
            {
                return false;
            }

            // An installer that already verifies is kept without downloading.
            if (!installer.VerifyInstaller())
            {
                if (!installer.AvailableForDownload)
                {
                    Logging.WriteLog(Resources.InstallerNotAvailableForDownload);
                    // Lists only top-level files of the application's ContentFolder; a missing
                    // folder throws DirectoryNotFoundException, an IOException the caller logs.
                    var files = Directory.EnumerateFiles(application.ContentFolder).ToArray();
                    if (await installer.CheckApplicationSourceDirectoryAsync(files, cancellationToken).ConfigureAwait(false))
                    {
                        continue;
                    }

                    return false;
                }

                // The disconnected check comes after the availability check, so unavailable
                // installers log the availability message instead.
                if (runDisconnected)
                {
                    Logging.WriteLog(Resources.SkippingInstallerDownloadRunDisconnected);
                    var files = Directory.EnumerateFiles(application.ContentFolder).ToArray();
                    if (await installer.CheckApplicationSourceDirectoryAsync(files, cancellationToken).ConfigureAwait(false))
                    {
                        continue;
                    }

                    return false;
                }

                Directory.CreateDirectory(installer.ContentLocation);
                if (!await installer.DownloadInstallerAsync(cancellationToken).ConfigureAwait(false))
                {
                    return false;
                }

                // Verification runs again on the downloaded file, and the outcome is logged with
                // the installer's name.
                var result = installer.VerifyInstaller();
                Logging.WriteLog(result ? Resources.SuccessfullyVerified_1 : Resources.FailedToVerify_1, installer.Name);
                if (!result)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
