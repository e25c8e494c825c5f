/*
 * Finds the prerequisite detectoids and bundled packages of the filtered packages and brings
 * unpublished ones into the publication. FindPrerequisitesAsync reads each package's SDP XML,
 * first from the shared publishing content and otherwise from the catalog. It then walks
 * prerequisite groups and bundled packages recursively, recording each ID once with a depth level
 * and whether WSUS already has it. Unpublished entries have their SDP XML added to the shared
 * publishing content dictionary. AddPrerequisitesAsync then inserts them into the shared filtered
 * list level by level, bundled packages first and detectoids after, and sets their operation
 * status. Both collections passed to the constructor are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using static SYVIRIO.Controllers.ActiveOperationStates;

namespace SYVIRIO.AutoPublish;

internal sealed class PrerequisiteUpdates
{
  private readonly List<PackageInfo> _filteredPackages;
  private readonly List<PackageInfo> _packageInfos;
  private readonly Guid _publicationId;
  private readonly Dictionary<Guid, PublicationContent> _publishingContent;
  private readonly SettingsData _settingsData;
  private readonly IWsusConnectionFactory _wsusFactory;

  public PrerequisiteUpdates (Guid publicationId, Dictionary<Guid, PublicationContent> publishingContent, List<PackageInfo> packageInfos, List<PackageInfo> filteredPackages, IWsusConnectionFactory wsusFactory, SettingsData settingsData)
  {
    _publicationId = publicationId;
    _publishingContent = publishingContent;
    _packageInfos = packageInfos;
    _filteredPackages = filteredPackages;
    _wsusFactory = wsusFactory;
    _settingsData = settingsData;
  }

  public async Task AddPrerequisitesAsync (Dictionary<Guid, bool> catalogHasBundles, Dictionary<Guid, bool> catalogHasDetectoids)
  {
    var prerequisites = await FindPrerequisitesAsync(catalogHasBundles, catalogHasDetectoids).ConfigureAwait(false);
    await AddPackagePrerequisitesAsync(prerequisites).ConfigureAwait(false);
    await AddDetectoidPrerequisitesAsync(prerequisites).ConfigureAwait(false);
  }

  private async Task AddDetectoidPrerequisitesAsync (IEnumerable<Prerequisite> prerequisites)
  {
    // Only detectoids recorded as unpublished are added. This includes published ones whose WSUS
    // copy is older than the catalog.
    var missingDetectoids = prerequisites.Where(req => req.Type == PrerequisiteType.Detectoid && !req.IsPublished).ToArray();

    if (missingDetectoids.Any())
    {
      var maxLevel = missingDetectoids.Max(prerequisite => prerequisite.Level);

      // Each level is inserted at the front after the previous one, so deeper prerequisites end up
      // before shallower ones. For example, level-1 D1 and level-2 D2 give [D2, D1, …]. The
      // inserts also reverse the order within a level.
      for (var level = 1; level <= maxLevel; level++)
      {
        var currentLevel = level;
        var atCurrentLevel = missingDetectoids.Where(req => req.Level == currentLevel).Select(req => req.Id);
        // Only prerequisites that exist in _packageInfos are added; IDs without a matching
        // PackageInfo are dropped here.
        PackageInfo[] currentPackages = _packageInfos.Where(info => atCurrentLevel.Contains(info.PackageId)).ToArray();
        await AddAllAsync(_publicationId, currentPackages, OperationStatus.GetAdditionalMetadata).ConfigureAwait(false);
        foreach (var packageInfo in currentPackages)
        {
          _filteredPackages.Insert(0, packageInfo);
        }
      }
    }
  }

  private async Task AddPackagePrerequisitesAsync (IEnumerable<Prerequisite> prerequisites)
  {
    HashSet<Guid> bundlesWithMissingUpdates = [];
    var missingPackages = prerequisites.Where(req => req.Type == PrerequisiteType.BundledPackage && !req.IsPublished).ToArray();

    if (missingPackages.Any())
    {
      var maxLevel = missingPackages.Max(prereq => prereq.Level);

      for (var level = 1; level <= maxLevel; level++)
      {
        var currentLevel = level;
        var atCurrentLevel = missingPackages.Where(req => req.Level == currentLevel).Select(req => req.Id);
        // Unlike detectoids, bundled packages already in the filtered list are skipped, so they
        // are not inserted twice.
        var currentPackages = _packageInfos.Where(info => atCurrentLevel.Contains(info.PackageId) && !_filteredPackages.Any(pkg => pkg.PackageId == info.PackageId)).ToArray();

        await AddAllAsync(_publicationId, currentPackages, OperationStatus.GetAdditionalMetadata).ConfigureAwait(false);
        // add all to filtered packages
        foreach (var packageInfo in currentPackages)
        {
          _filteredPackages.Insert(0, packageInfo);
        }
      }

      foreach (var prerequisite in missingPackages)
      {
        // Every bundle with at least one unpublished bundled package gets the MissingPrerequisite
        // status. When nothing is missing, the call receives an empty array.
        bundlesWithMissingUpdates.Add(prerequisite.BundleId);
      }
    }

    await AddAllAsync(_publicationId, bundlesWithMissingUpdates.ToArray(), OperationStatus.MissingPrerequisite).ConfigureAwait(false);
  }

  private async Task AddPrerequisiteDetectoidAsync (Guid? catalogId, Guid prereqId, int level, ICollection<Prerequisite> prerequisites)
  {
    // An ID already recorded is not searched again; only its level may be raised.
    if (CheckDetectoidAlreadyAdded(prereqId, level, prerequisites))
    {
      return;
    }

    var sdpXml = LoadSdp(catalogId, prereqId);
    if (string.IsNullOrEmpty(sdpXml))
    {
      return;
    }

    var sdp = PackageParser.CreateSoftwareDistributionPackage(sdpXml);
    // Only SDPs of the Prerequisite update type count as detectoids; anything else, including an
    // unparsable SDP, is ignored.
    if (sdp?.PackageUpdateType != PackageUpdateType.Prerequisite)
    {
      return;
    }

    // A detectoid already in WSUS stops here, even when it was recorded as needing a revision. Its
    // content is not added and its own prerequisites are not searched.
    if (await CheckPublishedAsync(sdp, prereqId, level, prerequisites).ConfigureAwait(false))
    {
      return;
    }

    Logging.WriteLog(Resources.AddingPrerequisiteDetectoid_1, prereqId.ToString("D", CultureInfo.InvariantCulture));
    // add it to the publishing content
    if (!_publishingContent.ContainsKey(prereqId))
    {
      _publishingContent.Add(prereqId, new (sdpXml, null));
    }

    foreach (var prerequisiteGroup in sdp.Prerequisites)
    {
      foreach (var id in prerequisiteGroup.Ids)
      {
        // Nested detectoids are one level deeper, so they are inserted ahead of the detectoids
        // that need them.
        await AddPrerequisiteDetectoidAsync(catalogId, id, level + 1, prerequisites).ConfigureAwait(false);
      }
    }
  }

  //Need to see if it is published and 
  // add it to the list of publication content
  // then go find its prerequisites
  private async Task AddPrerequisitePackageAsync (Guid? catalogId, Guid bundleId, Guid packageId, int level, ICollection<Prerequisite> prerequisites)
  {
    // The shared check is keyed only by ID, so a bundled package also stops here if the same ID
    // was recorded as a detectoid.
    if (CheckDetectoidAlreadyAdded(packageId, level, prerequisites))
    {
      return;
    }

    var sdpXml = LoadSdp(catalogId, packageId);
    if (string.IsNullOrEmpty(sdpXml))
    {
      return;
    }

    var sdp = PackageParser.CreateSoftwareDistributionPackage(sdpXml);
    if (sdp is null)
    {
      return;
    }

    var connection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(true);
    var accessor = connection?.CreateAccessor();
    // A failed connection, or no accessor, counts as not published.
    var prereqIsPublished = accessor?.IsPrerequisitePresent(packageId) ?? false;

    prerequisites.Add(new (packageId, level, PrerequisiteType.BundledPackage, prereqIsPublished, bundleId));

    // add it to the publishing content
    if (prereqIsPublished)
    {
      return;
    }

    AddPublishingContent(packageId, sdpXml);
    var info = CatalogManager.Packages.FirstOrDefault(info => info.PackageId == packageId);
    if (info is not null)
    {
      // A bundled package known to CatalogManager has its own prerequisites searched. That search
      // starts again at level 1, whatever depth the package was found at.
      await FindPrerequisitesAsync(info, prerequisites).ConfigureAwait(false);
    }
  }

  private void AddPublishingContent (Guid packageId, string sdpXml)
  {
    Logging.WriteLog(Resources.AddingPrerequisiteUpdate_1, packageId.ToString("D", CultureInfo.InvariantCulture));
    // Content is added only the first time an ID is seen, so a second visit never reapplies a
    // template.
    if (!_publishingContent.ContainsKey(packageId))
    {
      _publishingContent.Add(packageId, new (sdpXml, null));

      // If we are publishing a new template, then any content that was rolled up into existing templates now needs to be incorporated into the new template.
      // This works well for SCCM updates because we do not provide the option of moving non-template update (in most use cases).
      // As a result, putting the new update inside of templates should be perfectly suited for prerequisites.
      var updateTemplates = new UpdateTemplates(_publishingContent);
      var (applied, content) = updateTemplates.ApplyTemplate(packageId, sdpXml);
      // When the template cannot be applied, the raw SDP XML added above stays as the content.
      if (!applied)
      {
        Logging.WriteLog(Resources.UnableToApplyTemplateToPrerequisite_1, packageId);
        return;
      }

      if (content is not null)
      {
        _publishingContent[packageId] = content;
      }
    }
  }

  private static bool CheckDetectoidAlreadyAdded (Guid prereqId, int level, ICollection<Prerequisite> prerequisites)
  {
    // Example: an ID first found at level 1 and later reached at level 3 through another chain is
    // raised to level 3, so it is published in the earlier, deeper batch. A lower level never
    // lowers it.
    var prereq = prerequisites.FirstOrDefault(prereq => prereq.Id == prereqId);
    if (prereq is not null)
    {
      if (prereq.Level < level)
      {
        prereq.Level = level;
      }

      return true;
    }

    return false;
  }

  private async Task<bool> CheckPublishedAsync (SoftwareDistributionPackage sdp, Guid prereqId, int level, ICollection<Prerequisite> prerequisites)
  {
    var needsRevision = false;
    var connection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(false);
    var accessor = connection?.CreateAccessor();
    var prereqIsPublished = accessor?.IsPrerequisitePresent(prereqId) ?? false;
    if (prereqIsPublished)
    {
      // check if the published version is older than the catalog
      var createdOn = connection.CreateAccessor().GetCreatedOn(prereqId);
      // A WSUS copy created before the catalog SDP's creation date is recorded as unpublished so
      // that it gets republished.
      if (createdOn < sdp.CreationDate)
      {
        needsRevision = true;
      }
    }

    prerequisites.Add(new (prereqId, level, PrerequisiteType.Detectoid, prereqIsPublished && !needsRevision));
    // The result reports presence in WSUS only, not whether a revision is needed.
    return prereqIsPublished;
  }

  private async Task<IList<Prerequisite>> FindPrerequisitesAsync (IReadOnlyDictionary<Guid, bool> catalogHasBundles, IReadOnlyDictionary<Guid, bool> catalogHasDetectoids)
  {
    List<Prerequisite> prerequisites = new ();

    // Only packages with a catalog ID whose catalog has detectoids or bundles are searched. A
    // catalog ID missing from either dictionary makes the indexer throw.
    foreach (var packageInfo in _filteredPackages.Where(pkg => pkg.CatalogId.HasValue && (catalogHasDetectoids[pkg.CatalogId.Value] || catalogHasBundles[pkg.CatalogId.Value])))
    {
      await FindPrerequisitesAsync(packageInfo, prerequisites).ConfigureAwait(false);
    }

    return prerequisites;
  }

  private async Task FindPrerequisitesAsync (PackageInfo packageInfo, ICollection<Prerequisite> prerequisites)
  {
    Logging.WriteLog(Resources.EvaluatingPrerequisites_2, packageInfo.PackageId, packageInfo.Title);
    var sdpXml = LoadSdp(packageInfo.CatalogId, packageInfo.PackageId);
    if (string.IsNullOrEmpty(sdpXml))
    {
      return;
    }

    var sdp = PackageParser.CreateSoftwareDistributionPackage(sdpXml);
    if (sdp is null)
    {
      return;
    }

    foreach (var prerequisiteGroup in sdp.Prerequisites)
    {
      foreach (var prereqId in prerequisiteGroup.Ids)
      {
        await AddPrerequisiteDetectoidAsync(packageInfo.CatalogId, prereqId, 1, prerequisites).ConfigureAwait(false);
      }
    }

    foreach (var bundledPackageId in sdp.BundledPackages)
    {
      await AddPrerequisitePackageAsync(packageInfo.CatalogId, packageInfo.UniqueId, bundledPackageId, 1, prerequisites).ConfigureAwait(false);
    }
  }

  private string LoadSdp (Guid? catalogId, Guid packageId)
  {
    string sdpXml;
    // Content already in the publication, possibly with a template applied, takes precedence over
    // the catalog copy.
    if (_publishingContent.ContainsKey(packageId))
    {
      sdpXml = _publishingContent[packageId].SdpXml;
    }
    else
    {
      try
      {
        CatalogAccessor accessor = new (_settingsData.CatalogFilePath);
        var update = new CatalogPackageId(catalogId, packageId);
        var updates = CatalogManager.GetPublishingContent([update], accessor);
        sdpXml = updates?[packageId].SdpXml;
      }
      catch (InvalidOperationException ex)
      {
        Logging.WriteLog(Resources.ErrorRetrievingData_2, ex.Message, ex.InnerException?.Message ?? string.Empty);
        // A catalog read failure is logged and returns null, which every caller treats as having
        // no prerequisites to follow.
        return null;
      }
    }

    return sdpXml;
  }
}
