/*
 * Connects to one update server and keeps a cache of the updates it holds. That cache fills in the
 * server-side state of catalog packages. The operations on single updates need a successful
 * Connect first; only ProcessKnownUpdates connects on its own. ProcessKnownUpdates fills the cache
 * that UpdatePackageFromUpdateServer reads, and RefreshUpdate keeps single entries in step after a
 * change. ExpirePackage and ResignPackage first check through FindLocallyPublished that the update
 * exists and was published locally. They then raise progress steps through
 * OnPublishPackageProgress around the server call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// The console's connection to one update server: it knows the updates published there, matches catalog packages
  /// to them, and expires, re-signs and refreshes them. Package sources come through its Downloader.
  /// </summary>
  public sealed class PackagePublisher
  {
    private readonly Int32 _port;
    private readonly String _timestampServer;
    private readonly Boolean _useSsl;
    /// <summary>
    /// Cache of the server's updates, keyed by update id. ProcessKnownUpdates replaces it whole,
    /// RefreshUpdate patches single entries, and KnownUpdates and UpdatePackageFromUpdateServer
    /// read it.
    /// </summary>
    private Dictionary<Guid, IUpdate> _knownUpdates = new Dictionary<Guid, IUpdate>();
    /// <summary>
    /// Null until Connect succeeds; a failed later Connect leaves the previous server in place.
    /// While it is null, FindLocallyPublished reports CouldNotConnect.
    /// </summary>
    private IUpdateServer _updateServer;

    public PackagePublisher(String wsusServerName, Int32 port, Boolean useSsl, ISoftwareDistributionPackageDownloader downloader)
      : this(wsusServerName, port, useSsl, downloader, null)
    {
    }

    public PackagePublisher(String wsusServerName, Int32 port, Boolean useSsl, ISoftwareDistributionPackageDownloader downloader, String timestampServer)
    {
      Argument.NotNullOrEmpty(wsusServerName, nameof(wsusServerName));
      WsusServerName = wsusServerName;
      _port = port;
      _useSsl = useSsl;
      // Null when the four-argument constructor is used; it is passed unchanged to the re-sign
      // call.
      _timestampServer = timestampServer;
      Downloader = downloader;
    }

    public event EventHandler<PublishSoftwareDistributionPackageEventArgs> OnPublishPackageProgress;

    public String ConnectionInfo => _updateServer == null
      ? String.Format(CultureInfo.CurrentCulture, "Not connected to {0}:{1}", WsusServerName, _port)
      : String.Format(CultureInfo.CurrentCulture, "Connected to {0}:{1}{2}, version {3}", _updateServer.Name, _port,
          _useSsl ? " (SSL)" : String.Empty, _updateServer.Version);

    public ISoftwareDistributionPackageDownloader Downloader { get; }

    public IUpdateServer UpdateServer => _updateServer;

    public IReadOnlyCollection<IUpdate> KnownUpdates => _knownUpdates.Values;

    public String WsusServerName { get; }

    /// <summary>
    /// Connects to the update server; false when it cannot be reached.
    /// </summary>
    public Boolean Connect()
    {
      try
      {
        _updateServer = AdminProxy.GetUpdateServer(WsusServerName, _useSsl, _port);
        return true;
      }
      catch (Exception ex) when (!ex.IsCritical())
      {
        Trace.Out().Error("Could not connect to {0}:{1}: {2}", WsusServerName, _port, ex.Message);
        return false;
      }
    }

    public Task<Boolean> ConnectAsync() => Task.Run(() => Connect());

    /// <summary>
    /// Expires a locally published package on the server.
    /// </summary>
    public PackageOperationStatus ExpirePackage(UpdateRevisionId revisionId)
    {
      Argument.NotNull(revisionId, nameof(revisionId));
      var status = FindLocallyPublished(revisionId.UpdateId, out var update);
      // Maps lookup results to what callers report. NotFound becomes NotFoundOnServer, and an
      // update that is not locally published becomes NotPublished. Any other failure, such as
      // CouldNotConnect, is returned as it is.
      switch (status)
      {
        case PackageOperationStatus.NotFound:
          return PackageOperationStatus.NotFoundOnServer;
        case PackageOperationStatus.BadStatus:
          return PackageOperationStatus.NotPublished;
        case PackageOperationStatus.Success:
          break;
        default:
          return status;
      }
      // The Expiring step is raised before the server call, so listeners see it even when the
      // expiry then throws. Exceptions from the server are not caught here.
      Raise(new PublishSoftwareDistributionPackageEventArgs(update.Id.UpdateId, update.Title) { Step = PublicationStep.Expiring });
      _updateServer.ExpirePackage(update.Id);
      return PackageOperationStatus.Successful;
    }

    /// <summary>
    /// Reads the updates that are on the server; false when that fails.
    /// </summary>
    public Boolean ProcessKnownUpdates()
    {
      if (_updateServer == null && !Connect())
      {
        return false;
      }
      try
      {
        // ToDictionary throws on a repeated update id. The handler below catches that and returns
        // false, and the previous cache stays because the field is assigned only once the
        // dictionary is complete.
        _knownUpdates = _updateServer.GetUpdates().ToDictionary(update => update.Id.UpdateId);
        return true;
      }
      catch (Exception ex) when (!ex.IsCritical())
      {
        Trace.Out().Error("Could not read the updates of {0}: {1}", WsusServerName, ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Reads one update again from the server; null when it is not there.
    /// </summary>
    public WsusUpdate RefreshUpdate(Guid updateId)
    {
      try
      {
        // Needs a prior successful Connect. A missing object drops the update from the cache, so
        // later lookups treat it as not on the server. Any other error propagates to the caller.
        var update = _updateServer.GetUpdate(new UpdateRevisionId(updateId));
        _knownUpdates[updateId] = update;
        return new WsusUpdate(update, false);
      }
      catch (WsusObjectNotFoundException)
      {
        _knownUpdates.Remove(updateId);
        return null;
      }
    }

    /// <summary>
    /// Signs the content of a locally published package again and republishes it as a new revision.
    /// </summary>
    public PackageOperationStatus ResignPackage(Guid updateId)
    {
      var status = FindLocallyPublished(updateId, out var update);
      if (status != PackageOperationStatus.Success)
      {
        return status;
      }
      // Metadata-only updates return SkipResign before any event is raised or any file is made.
      if (update.IsMetadataOnly())
      {
        return PackageOperationStatus.SkipResign;
      }
      Raise(new PublishSoftwareDistributionPackageEventArgs(updateId, update.Title) { Step = PublicationStep.BeforeResign });
      // GetTempFileName creates an empty file, which the export below fills with the update's
      // metadata. The finally block deletes it on every path, success or failure.
      var sdpFile = Path.GetTempFileName();
      try
      {
        _updateServer.ExportPackageMetadata(new UpdateRevisionId(updateId, 0), sdpFile);
        using (var publisher = new UpdatePublisher(_updateServer, sdpFile))
        {
          publisher.ResignPackage(_timestampServer);
        }
      }
      catch (FileNotFoundException ex)
      {
        // Caught before the general handler so that a missing file maps to FileNotFoundOnServer
        // rather than Error.
        Trace.Out().Error("Could not re-sign {0}: {1}", update.Title, ex.Message);
        return PackageOperationStatus.FileNotFoundOnServer;
      }
      catch (Exception ex) when (!ex.IsCritical())
      {
        Trace.Out().Error("Could not re-sign {0}: {1}", update.Title, ex.Message);
        return PackageOperationStatus.Error;
      }
      finally
      {
        File.Delete(sdpFile);
      }
      // Reloads the update so that the cache reflects the server after signing. AfterResign is
      // raised only on this success path.
      RefreshUpdate(updateId);
      Raise(new PublishSoftwareDistributionPackageEventArgs(updateId, update.Title) { Step = PublicationStep.AfterResign });
      return PackageOperationStatus.Success;
    }

    /// <summary>
    /// Sets what the server knows of the package: whether it is there, in which revision, and whether it is only
    /// metadata.
    /// </summary>
    public void UpdatePackageFromUpdateServer(PackageInfo packageInfo)
    {
      Argument.NotNull(packageInfo, nameof(packageInfo));
      // Reads only the cached updates, so ProcessKnownUpdates must run first for the values to be
      // current. A package not in the cache gets IsInWsus false, revision 0 and metadata-only
      // false. Expired is also false, since a null state does not equal Expired.
      packageInfo.IsInWsus = _knownUpdates.TryGetValue(packageInfo.PackageId, out var update);
      packageInfo.PublishedRevision = update?.Id.RevisionNumber ?? 0;
      packageInfo.IsMetadataOnly = update != null && update.IsMetadataOnly();
      packageInfo.Expired = update?.PublicationState == PublicationState.Expired;
    }

    public void UpdatePackagesFromUpdateServer(IEnumerable<PackageInfo> packageInfos)
    {
      Argument.NotNull(packageInfos, nameof(packageInfos));
      foreach (var packageInfo in packageInfos)
      {
        UpdatePackageFromUpdateServer(packageInfo);
      }
    }

    private PackageOperationStatus FindLocallyPublished(Guid updateId, out IUpdate update)
    {
      // Assigned first so that the out parameter is set on every return path, and stays null on
      // the early ones.
      update = null;
      if (_updateServer == null)
      {
        return PackageOperationStatus.CouldNotConnect;
      }
      try
      {
        update = _updateServer.GetUpdate(new UpdateRevisionId(updateId));
      }
      catch (WsusObjectNotFoundException)
      {
        return PackageOperationStatus.NotFound;
      }
      // Success only for updates this server published locally; others give BadStatus.
      // ExpirePackage maps BadStatus to NotPublished, while ResignPackage returns it as it is.
      return update.IsLocallyPublished ? PackageOperationStatus.Success : PackageOperationStatus.BadStatus;
    }

    private void Raise(PublishSoftwareDistributionPackageEventArgs e)
    {
      // With no subscribers the event is null and nothing is raised.
      OnPublishPackageProgress?.Invoke(this, e);
    }
  }
}
