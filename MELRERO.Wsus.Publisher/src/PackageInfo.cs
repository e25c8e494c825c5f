using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using MELRERO.Engines.Catalog;
using MELRERO.Wsus.Publisher.Packaging;
using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// One package of a catalog as the console shows and publishes it: what the catalog says of it, where it stands on
  /// the update server and what is needed to build its deployment.
  /// </summary>
  public sealed class PackageInfo : IChecked, MELRERO.Core.IKeyedType<Guid>
  {
    /// <summary>
    /// The id of the product's own catalog; packages of other (vendor) catalogs carry their catalog's id.
    /// </summary>
    public static readonly Guid STCatalogId = new Guid("5a1bbb0b-6d2b-4fb9-b5a1-3c9fcd1a0e61");

    private OperationStatus _operationStatus;

    public PackageInfo()
    {
      IsLanguageSelected = true;
    }

    /// <summary>
    /// A package read from its SDP.
    /// </summary>
    public PackageInfo(SoftwareDistributionPackage sdp) : this()
    {
      Argument.NotNull(sdp, nameof(sdp));
      PackageId = sdp.PackageId;
      Title = sdp.Title;
      Description = sdp.Description;
      Language = sdp.Language;
      VendorName = sdp.VendorName;
      ProductName = sdp.ProductNames.Count > 0 ? sdp.ProductNames[0] : null;
      Classification = sdp.PackageUpdateClassification;
      CreationDate = sdp.CreationDate;
      BulletinId = sdp.SecurityBulletinId;
      KBArticle = sdp.KnowledgebaseArticleId;
      SecurityRating = sdp.SecurityRating == Microsoft.UpdateServices.Administration.SecurityRating.None ? null : sdp.SecurityRating.Localized();
      CveId = sdp.CommonVulnerabilitiesIds.Count > 0 ? string.Join(",", sdp.CommonVulnerabilitiesIds.Cast<string>()) : null;
      MoreInfoUrl = sdp.AdditionalInformationUrls.Count > 0 ? sdp.AdditionalInformationUrls[0].OriginalString : sdp.SupportUrl?.OriginalString;
      IsBundle = sdp.BundledPackages.Count > 0;
      BundledCount = sdp.BundledPackages.Count;
      IsDetectoid = sdp.PackageUpdateType == PackageUpdateType.Detectoid;
      SupersededPackages = sdp.SupersededPackages.ToList();
      var file = sdp.InstallableItems.FirstOrDefault()?.OriginalSourceFile;
      if (file != null)
      {
        InstallationFile = new InstallationFile
        {
          Digest = file.Digest,
          FileName = file.FileName,
          Language = Language,
          Modified = file.Modified,
          OriginUri = file.OriginUri?.OriginalString,
          Size = file.Size,
        };
        DownloadSize = new BytesToUnitSymbol(file.Size);
      }
    }

    /// <summary>
    /// A custom copy of a catalog package: its own id and title, the rest as the original has it.
    /// </summary>
    public PackageInfo(Guid packageId, String title, PackageInfo original) : this()
    {
      Argument.NotNull(original, nameof(original));
      CatalogId = original.CatalogId;
      CatalogName = original.CatalogName;
      Description = original.Description;
      Language = original.Language;
      VendorName = original.VendorName;
      ProductName = original.ProductName;
      Classification = original.Classification;
      CreationDate = original.CreationDate;
      BulletinId = original.BulletinId;
      KBArticle = original.KBArticle;
      SecurityRating = original.SecurityRating;
      CveId = original.CveId;
      IavaIds = original.IavaIds;
      MoreInfoUrl = original.MoreInfoUrl;
      InstallationFile = original.InstallationFile;
      DownloadSize = original.DownloadSize;
      DownloadMethod = original.DownloadMethod;
      PatchId = original.PatchId;
      XmlFragment = original.XmlFragment;
      PackageId = packageId;
      Title = title;
      OriginalUpdateId = original.PackageId;
    }

    public String AdditionalFilesPath { get; set; }
    public Int32 BundledCount { get; set; }
    public String BulletinId { get; set; }
    public Guid? CatalogId { get; set; }
    public String CatalogName { get; set; }
    public Boolean Checked { get; set; }
    public PackageUpdateClassification Classification { get; set; }
    public String ClassificationDescription => Classification.ToDescription();
    public Int32 ContainingBundlesCount { get; set; }
    public DateTime CreationDate { get; set; }
    public String CreationDateString => CreationDate.ToDisplayTime();
    public String CustomData1 { get; set; }
    public String CustomPatchFilePath { get; set; }
    public String CveId { get; set; }
    public DeployManifest DeployManifest { get; set; }
    public String DeploymentFileName { get; set; }
    public Guid DeploymentId { get; set; }
    public Int32 DeploymentRegionId { get; set; }
    public String Description { get; set; }
    public DownloadMethod DownloadMethod { get; set; }
    public String DownloadMethodDescription => DownloadMethod.ToDescription();
    public BytesToUnitSymbol DownloadSize { get; set; } = BytesToUnitSymbol.Empty;
    public Boolean Expired { get; set; }
    public String IavaIds { get; set; }
    public InstallationFile InstallationFile { get; set; }
    public String InWsus => IsInWsus.ToYesNo();
    public Boolean IsBundle { get; set; }
    public Boolean IsDetectoid { get; set; }
    public Boolean IsInWsus { get; set; }

    /// <summary>
    /// False once ApplyLanguageFilter finds that the package's language is not one of those shown.
    /// </summary>
    public Boolean IsLanguageSelected { get; private set; }

    public Boolean IsMetadataOnly { get; set; }
    public String IsMetadataOnlyYesNo => IsMetadataOnly.ToYesNo();
    public Boolean IsRevised { get; set; }
    public Boolean IsSTCatalog => CatalogId == STCatalogId;
    public Boolean IsSuperseded { get; set; }
    public String IsSupersededYes => IsSuperseded ? Resources.Yes : String.Empty;
    public String KBArticle { get; set; }
    public String Language { get; set; }
    public String MoreInfoUrl { get; set; }

    public OperationStatus OperationStatus
    {
      get => _operationStatus;
      set => _operationStatus = value;
    }

    public String OperationStatusString => _operationStatus.Localized();
    public Guid OriginalUpdateId { get; set; }
    public Guid PackageId { get; set; }
    public Int32 PatchId { get; set; }
    public String ProductName { get; set; }

    /// <summary>
    /// A package can be selected for publishing unless its file has to be fetched by hand and is not in the cache.
    /// </summary>
    public Boolean Publishable => DownloadMethod != DownloadMethod.Unavailable;

    public Int32 PublishedRevision { get; set; }
    public String PublishedRevisionString => IsInWsus ? PublishedRevision.ToString(CultureInfo.CurrentCulture) : String.Empty;
    public String SecurityRating { get; set; }
    public IReadOnlyList<Guid> SupersededPackages { get; set; }
    public Boolean SuppressRevisionNotification { get; set; }
    public String Title { get; set; }
    public Guid? TopOfSupersededChain { get; set; }

    /// <summary>
    /// The id the package is published under.
    /// </summary>
    public Guid UniqueId => PackageId;

    public String UpdateTemplate { get; set; }
    public String VendorName { get; set; }
    public String VendorProduct => VendorName + "\\" + ProductName;
    public String XmlFragment { get; set; }

    /// <summary>
    /// An empty or missing list of languages shows every package; otherwise only those of a listed language.
    /// </summary>
    public void ApplyLanguageFilter(StringCollection languagesToDisplay)
    {
      IsLanguageSelected = languagesToDisplay == null || languagesToDisplay.Count == 0 ||
                           languagesToDisplay.Cast<String>().Any(language => String.Equals(language, Language, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// A package not yet on the update server can be published; one already there only when republishing.
    /// Detectoids are published with what needs them, never alone.
    /// </summary>
    public Boolean CanBePublished(Boolean republish)
    {
      return !IsDetectoid && Publishable && (!IsInWsus || republish);
    }

    /// <summary>
    /// Called once the package's publication has been scheduled: the row is marked as scheduled and unchecked.
    /// </summary>
    public void SchedulingComplete()
    {
      _operationStatus = OperationStatus.Scheduled;
      Checked = false;
    }
  }
}
