using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using Microsoft.UpdateServices.Internal.BaseApi;
using Microsoft.UpdateServices.Internal.DatabaseAccess;
using MELRERO.Core;
using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// An update that is on the update server, with what the console shows of it and where its content lies.
  /// </summary>
  public sealed class WsusUpdate : MELRERO.Core.IKeyedType<Guid>
  {
    /// <summary>
    /// Ends the title of an update that was revised from a catalog update.
    /// </summary>
    public const String EditedIndicator = " (Edited)";

    /// <summary>
    /// Ends the title of an update that was made here rather than taken from a catalog.
    /// </summary>
    public const String CustomIndicator = " (Custom)";

    private readonly IUpdate _update;
    private IReadOnlyList<IUpdate> _bundled;
    private IReadOnlyList<IUpdate> _bundling;
    private IReadOnlyList<IUpdate> _superseded;
    private IReadOnlyList<IUpdate> _superseding;

    /// <summary>
    /// With readRelatedUpdates the bundle and supersedence relations are read at once, else on first use.
    /// </summary>
    public WsusUpdate(IUpdate update, Boolean readRelatedUpdates)
    {
      Argument.NotNull(update, nameof(update));
      _update = update;
      LastRead = DateTime.UtcNow;
      if (readRelatedUpdates)
      {
        ReadRelatedUpdates();
      }
    }

    public Boolean Approved => _update.IsApproved;
    public String ArrivalDate => _update.ArrivalDate.ToDisplayTime();
    public String BulletinId => _update.SecurityBulletins.Count > 0 ? _update.SecurityBulletins[0] : String.Empty;
    public String CabFileName { get; private set; }
    public BytesToUnitSymbol CabSize { get; private set; } = BytesToUnitSymbol.Empty;
    public String ClassificationDescription => _update.Classification.ToDescription();
    public Guid ClassificationId => _update.UpdateClassificationId;
    public String ClassificationName => _update.UpdateClassificationTitle;

    /// <summary>
    /// The content file in the server's content store; set by FetchContentLocations.
    /// </summary>
    public String ContentFilePath { get; private set; }

    /// <summary>
    /// The folder of the server's content store that holds the content file; set by FetchContentLocations.
    /// </summary>
    public String ContentLocation { get; private set; }

    public String CreationDateString => _update.CreationDate.ToDisplayTime();
    public String Description => _update.Description;
    public String HasSupersededUpdates => _update.HasSupersededUpdates.ToYesNo();
    public String Id => _update.Id.UpdateId.ToString("D", CultureInfo.InvariantCulture);
    public String IsApproved => _update.IsApproved.ToYesNo();
    public Boolean IsBundle => UpdatesBundledByThisUpdate.Count > 0;
    public String IsDeclined => _update.IsDeclined.ToYesNo();
    public Boolean IsEdited => Title.EndsWith(EditedIndicator, StringComparison.OrdinalIgnoreCase);
    public String IsExpired => (_update.PublicationState == PublicationState.Expired).ToYesNo();
    public Boolean IsMetadataOnly => _update.IsMetadataOnly();
    public String IsMetadataOnlyYesNo => IsMetadataOnly.ToYesNo();
    public String IsSuperseded => _update.IsSuperseded.ToYesNo();
    public String KBArticle => _update.KnowledgebaseArticles.Count > 0 ? _update.KnowledgebaseArticles[0] : String.Empty;
    public String Languages => String.Join(", ", _update.GetSupportedUpdateLanguages().Cast<String>());

    /// <summary>
    /// When this copy was read from the server, in UTC.
    /// </summary>
    public DateTime LastRead { get; }

    public IEnumerable<String> MoreInformationUrls => _update.AdditionalInformationUrls.Cast<Uri>().Select(uri => uri.OriginalString);
    public OperationStatus OperationStatus { get; set; }
    public String OperationStatusString => OperationStatus.Localized();

    /// <summary>
    /// The first cabinet of the update in the server's package folder; set by FetchContentLocations.
    /// </summary>
    public String PackageFilePath { get; private set; }

    public String Product => _update.ProductTitles.Count > 0 ? _update.ProductTitles[0] : String.Empty;
    public UpdateRevisionId RevisionId => _update.Id;
    public String SecurityRating => _update.MsrcSeverity.Localized();
    public String Title => _update.Title;
    public Guid UniqueId => _update.Id.UpdateId;
    public IUpdate Update => _update;
    public String UpdateState => _update.State.Localized();
    public String Vendor => _update.CompanyTitles.Count > 0 ? _update.CompanyTitles[0] : String.Empty;
    public String VendorProduct => Vendor + "\\" + Product;

    public IReadOnlyList<IUpdate> UpdatesBundledByThisUpdate => _bundled ?? ReadRelatedUpdates()._bundled;
    public IReadOnlyList<IUpdate> UpdatesThatBundleThisUpdate => _bundling ?? ReadRelatedUpdates()._bundling;
    public IReadOnlyList<IUpdate> UpdatesSupersededByThisUpdate => _superseded ?? ReadRelatedUpdates()._superseded;
    public IReadOnlyList<IUpdate> UpdatesThatSupersedeThisUpdate => _superseding ?? ReadRelatedUpdates()._superseding;

    /// <summary>
    /// Writes the update's package metadata to a temporary file and returns its path, or an empty string when the
    /// server cannot hand it out.
    /// </summary>
    public String ExportPackageMetadata()
    {
      var path = Path.GetTempFileName();
      try
      {
        _update.UpdateServer.ExportPackageMetadata(new UpdateRevisionId(_update.Id.UpdateId, 0), path);
        return path;
      }
      catch (Exception ex) when (ex is InvalidOperationException || ex is WsusObjectNotFoundException)
      {
        Trace.Out().Warning("Could not export the metadata of {0}: {1}", Title, ex.Message);
        File.Delete(path);
        return String.Empty;
      }
    }

    public Task<Guid> FetchClassificationIdAsync() => Task.Run(() => _update.UpdateClassificationId);

    /// <summary>
    /// Finds where the server keeps the update's content: the content store folder and file (named after the digest
    /// of the first file of the first installable item) and the cabinet in the package folder. False when the
    /// server has no such update any more; an update without content gets an empty ContentLocation.
    /// </summary>
    public Boolean FetchContentLocations(String wsusServerName)
    {
      Argument.NotNullOrEmpty(wsusServerName, nameof(wsusServerName));
      ContentLocation = null;
      ContentFilePath = null;
      PackageFilePath = null;
      try
      {
        var item = _update.GetInstallableItems().FirstOrDefault();
        if (item == null || item.Files.Count == 0 || String.IsNullOrEmpty(item.Files[0].Digest))
        {
          return true;
        }
        var file = item.Files[0];
        var digest = CommonDataAccess.FileDigestToString(Convert.FromBase64String(file.Digest));
        var serverShare = @"\\" + wsusServerName;
        ContentLocation = Path.Combine(serverShare, "WSUSContent", digest.Substring(38, 2));
        ContentFilePath = Path.Combine(ContentLocation, digest + ".cab");
        CabFileName = file.FileName;
        CabSize = new BytesToUnitSymbol(file.Size);
        var installationPoint = new InstallableItemWithServerInformation(item).InstallationPointDirectory;
        if (installationPoint != null)
        {
          // The installation point is folder\itemId; the publisher writes the item's cab into the folder.
          PackageFilePath = Path.Combine(serverShare, "UpdateServicesPackages", Path.GetDirectoryName(installationPoint),
            String.Format(CultureInfo.InvariantCulture, "{0}_1.cab", item.Id));
        }
        return true;
      }
      catch (WsusObjectNotFoundException ex)
      {
        Trace.Out().Warning("Could not read the content of {0}: {1}", Title, ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Called when a revision of the update has been started.
    /// </summary>
    public void ReviseInitiated() => OperationStatus = OperationStatus.Revising;

    /// <summary>
    /// Called once an operation on the update has been scheduled.
    /// </summary>
    public void SchedulingComplete() => OperationStatus = OperationStatus.Scheduled;

    public List<String> SelectBundledUpdatesFormatted() => Formatted(UpdatesBundledByThisUpdate);
    public List<String> SelectContainingUpdatesFormatted() => Formatted(UpdatesThatBundleThisUpdate);
    public List<String> SelectSupersededByFormatted() => Formatted(UpdatesThatSupersedeThisUpdate);
    public List<String> SelectSupersedingFormatted() => Formatted(UpdatesSupersededByThisUpdate);

    private static List<String> Formatted(IEnumerable<IUpdate> updates)
    {
      return updates.Select(update => String.Format(CultureInfo.CurrentCulture, "{0} {1} Rev {2}",
        update.Title, update.Id.UpdateId.ToString("B"), update.Id.RevisionNumber)).ToList();
    }

    private WsusUpdate ReadRelatedUpdates()
    {
      IReadOnlyList<IUpdate> Related(UpdateRelationship relationship) => _update.GetRelatedUpdates(relationship).Cast<IUpdate>().ToList();
      _bundled = Related(UpdateRelationship.UpdatesBundledByThisUpdate);
      _bundling = Related(UpdateRelationship.UpdatesThatBundleThisUpdate);
      _superseded = Related(UpdateRelationship.UpdatesSupersededByThisUpdate);
      _superseding = Related(UpdateRelationship.UpdatesThatSupersedeThisUpdate);
      return this;
    }
  }
}
