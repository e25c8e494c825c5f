using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// Fetches the source file of a package into its folder under the download folder (one folder a package id) and
  /// checks it against the SHA-1 digest and size the package gives. A verified copy under the cache id (an earlier
  /// revision's folder) or in the local source folder is used instead of downloading. Each fetch ends with a report at
  /// 100 percent, which carries the failure's reason in ErrorDetails: its listeners read the outcome there.
  /// </summary>
  public sealed class PackageDownloader : ISoftwareDistributionPackageDownloader
  {
    private static readonly HttpClient Client = new HttpClient();
    private readonly String _localSourceFolder;

    public PackageDownloader(String dataFolder) : this(dataFolder, null, DownloaderMode.DownloadAndVerify)
    {
    }

    /// <summary>
    /// The download modes that name the local source folder download into it; the others into the data folder.
    /// </summary>
    public PackageDownloader(String dataFolder, String localSourceFolder, DownloaderMode mode)
    {
      Argument.NotNullOrEmpty(dataFolder, nameof(dataFolder));
      _localSourceFolder = localSourceFolder;
      DownloadFolder = !String.IsNullOrEmpty(localSourceFolder) &&
                       (mode == DownloaderMode.DownloadToLocalSource || mode == DownloaderMode.CopyAllToLocalSource)
        ? localSourceFolder
        : dataFolder;
    }

    public event EventHandler<DownloadAndVerifyPackageProgressEventArgs> DownloadAndVerifyPackageProgress;

    public String DownloadFolder { get; }

    public Task<Boolean> DownloadAndVerifySourceAsync(SoftwareDistributionPackage package, Guid cacheId, IProgress<PublishSoftwareDistributionPackageEventArgs> sendProgress)
      => DownloadAndVerifySourceAsync(package, cacheId, false, sendProgress, CancellationToken.None);

    public Task<Boolean> DownloadAndVerifySourceAsync(SoftwareDistributionPackage package, Guid cacheId, Boolean verifyOnly, IProgress<PublishSoftwareDistributionPackageEventArgs> sendProgress)
      => DownloadAndVerifySourceAsync(package, cacheId, verifyOnly, sendProgress, CancellationToken.None);

    /// <summary>
    /// True once the package's source file is in DownloadPath(package) and matches its digest; a package without
    /// an installable item has nothing to fetch.
    /// </summary>
    public async Task<Boolean> DownloadAndVerifySourceAsync(SoftwareDistributionPackage package, Guid cacheId, Boolean verifyOnly,
      IProgress<PublishSoftwareDistributionPackageEventArgs> sendProgress, CancellationToken cancellationToken)
    {
      Argument.NotNull(package, nameof(package));
      var file = package.InstallableItems.FirstOrDefault()?.OriginalSourceFile;
      if (file == null)
      {
        return true;
      }
      sendProgress?.Report(new PublishSoftwareDistributionPackageEventArgs(package) { Step = PublicationStep.BeforeDownload });
      var result = await FetchAsync(package.Title, cacheId, DownloadPath(package), file, verifyOnly, cancellationToken).ConfigureAwait(false);
      sendProgress?.Report(new PublishSoftwareDistributionPackageEventArgs(package) { Step = PublicationStep.AfterDownload, IsError = !result });
      return result;
    }

    /// <summary>
    /// The same for one entry of a download list.
    /// </summary>
    public Boolean DownloadAndVerifySource(DownloadItem item, Boolean verifyOnly)
    {
      Argument.NotNull(item, nameof(item));
      var file = new FileForInstallableItem { Digest = item.Digest, FileName = item.FileName, Modified = item.Modified, OriginUri = item.OriginUri, Size = item.Size };
      return FetchAsync(item.Title, item.CacheId, Folder(item.PackageId), file, verifyOnly, CancellationToken.None).GetAwaiter().GetResult();
    }

    public String DownloadPath(SoftwareDistributionPackage package) => Folder(package.PackageId);

    public String DownloadPath(PackageInfo packageInfo) =>
      Folder(packageInfo.OriginalUpdateId == Guid.Empty ? packageInfo.PackageId : packageInfo.OriginalUpdateId);

    public String DownloadPath(WsusUpdate wsusUpdate) => Folder(wsusUpdate.UniqueId);

    public void RemovePackageFromDownloadCache(SoftwareDistributionPackage package)
    {
      var folder = DownloadPath(package);
      if (Directory.Exists(folder))
      {
        Directory.Delete(folder, true);
      }
    }

    /// <summary>
    /// Takes the package's source file out of the content the update server holds for the update, into
    /// DownloadPath(package), and checks it.
    /// </summary>
    public Boolean RetrieveAndVerifyPublishedSource(SoftwareDistributionPackage package, IUpdate update, String wsusServerName)
    {
      Argument.NotNull(package, nameof(package));
      Argument.NotNull(update, nameof(update));
      var file = package.InstallableItems.FirstOrDefault()?.OriginalSourceFile;
      var wsusUpdate = new WsusUpdate(update, false);
      if (file == null || !wsusUpdate.FetchContentLocations(wsusServerName) || !File.Exists(wsusUpdate.ContentFilePath))
      {
        return false;
      }
      var folder = DownloadPath(package);
      Directory.CreateDirectory(folder);
      try
      {
        // The native extractor is handed full paths, as the file system resolves them.
        if (NativeMethods.ExtractFilesWithType(Path.GetFullPath(wsusUpdate.ContentFilePath), file.FileName, Path.GetFullPath(folder), "cab", out var extracted) != 0 ||
            extracted == 0)
        {
          return false;
        }
      }
      catch (DllNotFoundException ex)
      {
        Trace.Out().Error("Cannot extract {0}: {1}", wsusUpdate.ContentFilePath, ex.Message);
        return false;
      }
      return Verify(Path.Combine(folder, file.FileName), file);
    }

    private String Folder(Guid id) => Path.Combine(DownloadFolder, id.ToString("D", CultureInfo.InvariantCulture));

    private async Task<Boolean> FetchAsync(String title, Guid cacheId, String folder, FileForInstallableItem file, Boolean verifyOnly, CancellationToken cancellationToken)
    {
      var progress = new DownloadAndVerifyPackageProgressEventArgs(title, cacheId) { DownloadUri = file.OriginUri };
      var target = Path.Combine(folder, file.FileName);
      try
      {
        if (Verify(target, file) || CopyVerified(Path.Combine(Folder(cacheId), file.FileName), target, file) ||
            (_localSourceFolder != null && CopyVerified(Path.Combine(_localSourceFolder, file.FileName), target, file)))
        {
          progress.FoundInCache = true;
          progress.VerifiedHash = true;
          progress.ProgressPercentage = 100;
          OnProgress(progress);
          return true;
        }
        if (verifyOnly || file.OriginUri == null)
        {
          progress.ErrorDetails = String.Format(CultureInfo.CurrentCulture, "{0} is not in the download folder.", file.FileName);
          progress.ProgressPercentage = 100;
          OnProgress(progress);
          return false;
        }
        Directory.CreateDirectory(folder);
        await DownloadAsync(file.OriginUri, target, progress, cancellationToken).ConfigureAwait(false);
        progress.VerifiedHash = Verify(target, file);
        if (!progress.VerifiedHash)
        {
          progress.ErrorDetails = String.Format(CultureInfo.CurrentCulture, "{0} does not match the package's digest.", file.FileName);
          File.Delete(target);
        }
        progress.ProgressPercentage = 100;
        OnProgress(progress);
        return progress.VerifiedHash;
      }
      catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is UnauthorizedAccessException)
      {
        progress.ErrorDetails = ex.Message;
        progress.ProgressPercentage = 100;
        OnProgress(progress);
        return false;
      }
    }

    private async Task DownloadAsync(Uri uri, String target, DownloadAndVerifyPackageProgressEventArgs progress, CancellationToken cancellationToken)
    {
      var partial = target + ".part";
      using (var response = await Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
      {
        response.EnsureSuccessStatusCode();
        var length = response.Content.Headers.ContentLength ?? 0;
        using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
        using (var output = File.Create(partial))
        {
          var buffer = new Byte[81920];
          long done = 0;
          int read;
          while ((read = await input.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
          {
            await output.WriteAsync(buffer, 0, read, cancellationToken).ConfigureAwait(false);
            done += read;
            if (length > 0)
            {
              progress.ProgressPercentage = (Int32)(done * 99 / length);
              OnProgress(progress);
            }
          }
        }
      }
      File.Delete(target);
      File.Move(partial, target);
    }

    private Boolean CopyVerified(String source, String target, FileForInstallableItem file)
    {
      if (String.Equals(source, target, StringComparison.OrdinalIgnoreCase) || !Verify(source, file))
      {
        return false;
      }
      Directory.CreateDirectory(Path.GetDirectoryName(target));
      File.Copy(source, target, true);
      return true;
    }

    /// <summary>
    /// The file must exist with the package's size (when it gives one) and SHA-1 digest (when it gives one).
    /// </summary>
    private static Boolean Verify(String path, FileForInstallableItem file)
    {
      var info = new FileInfo(path);
      if (!info.Exists || (file.Size > 0 && info.Length != file.Size))
      {
        return false;
      }
      if (String.IsNullOrEmpty(file.Digest))
      {
        return true;
      }
      using (var sha1 = SHA1.Create())
      using (var stream = info.OpenRead())
      {
        return String.Equals(Convert.ToBase64String(sha1.ComputeHash(stream)), file.Digest, StringComparison.Ordinal);
      }
    }

    private void OnProgress(DownloadAndVerifyPackageProgressEventArgs e) => DownloadAndVerifyPackageProgress?.Invoke(this, e);
  }
}
