/*
 * Reads the publishing inputs that arrive as files and prepares packages for publication.
 * GetRevisedPublishingContent splits a revised file into a deployment manifest and SDP XML for the
 * first filtered package. GetSelectedPackageIds reads a list of package GUIDs. Both delete their
 * input file afterwards. HighestVersion and IncrementRevisionIfNecessaryAsync push a package's
 * revision past whatever WSUS or SCCM already hold. SetSdpAndManifest then loads the package's SDP
 * XML and manifest from the shared publishing content and picks the revision number to publish,
 * giving the package new IDs first when a new GUID is passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core.IO;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using static SYVIRIO.AutoPublish.PublisherUtilities;

namespace SYVIRIO.AutoPublish;

internal sealed class PackageHandler
{
  private readonly IList<PackageInfo> _filteredPackages;

  private readonly PackagePublisher _packagePublisher;
  private readonly PublisherUtilities _publisherUtilities;
  private readonly Dictionary<Guid, PublicationContent> _publishingContent;

  public PackageHandler (Dictionary<Guid, PublicationContent> publishingContent, IList<PackageInfo> filteredPackages, PackagePublisher packagePublisher, PublisherUtilities publisherUtilities)
  {
    _publishingContent = publishingContent;
    _filteredPackages = filteredPackages;
    _packagePublisher = packagePublisher;
    _publisherUtilities = publisherUtilities;
  }

  internal Dictionary<Guid, PublicationContent> GetRevisedPublishingContent (string revisedSdpPath)
  {
    // Only the first filtered package is revised, so the list must not be empty.
    var package = _filteredPackages[0];

    var xmlText = File.ReadAllText(revisedSdpPath);
    // The file is a serialized DeployManifest followed by the SDP XML. For
    // "<DeployManifest>…</DeployManifest><Sdp…>", everything up to the closing tag is deserialized
    // and "<Sdp…>" becomes the fragment. Without the tag, the whole text is the fragment and the
    // manifest stays null.
    var i = xmlText.IndexOf("</DeployManifest>", StringComparison.Ordinal);
    string sdpFragment;
    DeployManifest deployManifest = null;
    if (i >= 0)
    {
      sdpFragment = xmlText.Substring(i + "</DeployManifest>".Length);
      var deployManifestText = xmlText.Substring(0, i + "</DeployManifest>".Length);
      var deployManifestSerializer = new XmlSerializer(typeof(DeployManifest));
      using (var sr = new StringReader(deployManifestText))
      {
        var settings = new XmlReaderSettings
        {
          XmlResolver = null,
          IgnoreWhitespace = true
        };
        using (var xmlReader = XmlReader.Create(sr, settings))
        {
          deployManifest = (DeployManifest)deployManifestSerializer.Deserialize(xmlReader);
        }
      }
    }
    else
    {
      sdpFragment = xmlText;
    }

    var publishingContent = new Dictionary<Guid, PublicationContent>
    {
      [package.PackageId] = new (sdpFragment, deployManifest)
    };

    DeleteInputFile(revisedSdpPath);
    return publishingContent;
  }

  internal static (HashSet<Guid> packageIds, ReturnCode resultCode) GetSelectedPackageIds (string packageListFileName)
  {
    HashSet<Guid> packageIds = [];

    int result;
    using (var fs = File.OpenRead(packageListFileName))
    {
      int length;
      byte[] bytes;
      // Each record is one GUID's 16 raw bytes, in the layout Guid(byte[]) expects.
      length = Guid.Empty.ToByteArray().Length;
      bytes = new byte[length];
      // Reading stops at the first read that returns fewer than 16 bytes. A remainder of 0 is a
      // clean end of file, while 1–15 bytes means a truncated record.
      while ((result = fs.GreedyRead(bytes, 0, length)) == length)
      {
        packageIds.Add(new (bytes));
      }
    }

    // The list file is deleted before its result is checked, so it is removed even when reading
    // fails.
    DeleteInputFile(packageListFileName);

    if (result != 0)
    {
      Logging.WriteLog(Resources.ErrorReadingFileX_1, packageListFileName);
      return (null, ReturnCode.ErrorReadingListFile);
    }

    return (packageIds, ReturnCode.Success);
  }

  internal static uint HighestVersion (PackageInfo packageInfo, IReadOnlyList<WsusUpdate> wsusUpdates, ISccmConnection sccmConnection)
  {
    var updateId = packageInfo.PackageId;
    // An update that WSUS does not know counts as revision 0, and IsMetadataOnly is then left
    // unchanged.
    var foundUpdate = wsusUpdates.FirstOrDefault(update => update.UniqueId == updateId);
    uint wsusRevisionNumber = 0;
    if (foundUpdate is not null)
    {
      wsusRevisionNumber = (uint)foundUpdate.RevisionId.RevisionNumber;
      packageInfo.IsMetadataOnly = foundUpdate.IsMetadataOnly;
    }

    uint sccmRevisionNumber;
    using (var wmi = new SccmCommands(sccmConnection))
    {
      sccmRevisionNumber = wmi.FindSmsRevisionNumber(updateId);
    }

    Logging.WriteLog(Resources.PreviousVersions_2, wsusRevisionNumber, sccmRevisionNumber);
    // For example, WSUS revision 3 and SCCM revision 5 give 5, the revision the next publish must
    // exceed.
    return Math.Max(wsusRevisionNumber, sccmRevisionNumber);
  }

  internal async Task IncrementRevisionIfNecessaryAsync (PackageInfo packageInfo, uint highestVersion, UpdatePackageProcessor processor, bool metadataOnly)
  {
    var initialVersion = packageInfo.PublishedRevision;
    // For example, with published revision 2 and highest 4, the processor runs until the revision
    // exceeds 4. A published revision of 5 skips the block.
    if (packageInfo.PublishedRevision <= highestVersion)
    {
      packageInfo.SuppressRevisionNotification = true;
      while (packageInfo.PublishedRevision <= highestVersion)
      {
        var oldVersion = packageInfo.PublishedRevision;
        await processor.ProcessPackageAsync(packageInfo, new STContentDerivedAction(RequiredAction.NewRevisionRequired)).ConfigureAwait(false);
        // If the processor leaves the revision unchanged, looping again would never end, so the
        // loop stops even though the revision may still be too low.
        if (packageInfo.PublishedRevision == oldVersion)
        {
          break;
        }
      }

      await _publisherUtilities.UpdateOrAddStatusAsync(packageInfo, OperationStatus.NewRevisionNumberRequired, metadataOnly ? "Metadata" : null).ConfigureAwait(false);
      packageInfo.SuppressRevisionNotification = false;
    }

    if (packageInfo.PublishedRevision != initialVersion)
    {
      Logging.WriteLog(Resources.RevisedPackage_3, packageInfo.Title, initialVersion, packageInfo.PublishedRevision);
    }
  }

  internal int SetSdpAndManifest (PackageInfo packageInfo, bool reviseContent, bool republish, Guid newUid)
  {
    // The normal case publishes the next revision. A package that cannot be published as-is but
    // may be revised or republished restarts at 1.
    var revisionNumber = packageInfo.PublishedRevision + 1;
    if (!packageInfo.CanBePublished(false))
    {
      if (reviseContent || packageInfo.CanBePublished(republish))
      {
        revisionNumber = 1;
      }
    }

    // The package must already have an entry in _publishingContent, or the dictionary indexer
    // throws.
    packageInfo.XmlFragment = _publishingContent[packageInfo.PackageId].SdpXml;
    if (_publishingContent[packageInfo.PackageId].Manifest is not null)
    {
      packageInfo.DeployManifest = _publishingContent[packageInfo.PackageId].Manifest;
    }

    packageInfo.AdditionalFilesPath = _packagePublisher.Downloader.DownloadPath(packageInfo);
    var oldUid = packageInfo.PackageId;
    // Guid.Empty means keep the current ID.
    if (newUid != Guid.Empty)
    {
      // Creating a new ID allows a revised update content to remain visible on the SCCM console even though the revised update
      // is not applicable on the clients of the old update
      CreateNewIds(packageInfo, newUid);
    }

    if (packageInfo.DeployManifest is null)
    {
      var softwareDistributionPackage = PackageParser.CreateSoftwareDistributionPackage(packageInfo.XmlFragment);
      packageInfo.DeployManifest = new DeployManifest(softwareDistributionPackage, packageInfo);
    }

    // OriginalUpdateId is set only once, so after several ID changes it still holds the first ID.
    if (packageInfo.OriginalUpdateId == Guid.Empty)
    {
      packageInfo.OriginalUpdateId = oldUid;
    }

    // A package with a new ID is a new update in WSUS, so it always starts at revision 1.
    return newUid != Guid.Empty ? 1 : revisionNumber;
  }

  private void CreateNewIds (PackageInfo packageInfo, Guid newPackageId)
  {
    // The old download directory must be resolved before the ID changes, because the path is
    // derived from the package.
    var oldDir = _packagePublisher.Downloader.DownloadPath(packageInfo);
    var package = PackageParser.CreateSoftwareDistributionPackage(packageInfo.XmlFragment);
    // The old ID is recorded as superseded so the new update replaces the old one, and the first
    // installable item also gets a fresh ID.
    var packageId = package.PackageId;
    package.PackageId = newPackageId;
    package.SupersededPackages.Add(packageId);
    package.InstallableItems[0].Id = Guid.NewGuid();
    var packagePath = _packagePublisher.Downloader.DownloadPath(package);

    // The edited package is written through a temporary file to get its XML text back into
    // XmlFragment.
    var tempFile = Path.GetTempFileName();
    package.Save(tempFile);
    packageInfo.XmlFragment = File.ReadAllText(tempFile);
    File.Delete(tempFile);

    // move additional files to new directory, if any
    if (Directory.Exists(oldDir))
    {
      // Directory.Move fails when the target exists, so an existing target is removed first. This
      // non-recursive delete only succeeds on an empty directory.
      if (Directory.Exists(packagePath))
      {
        Directory.Delete(packagePath);
      }

      Directory.Move(oldDir, packagePath);
    }

    packageInfo.PackageId = package.PackageId;
    packageInfo.AdditionalFilesPath = packagePath;
  }
}
