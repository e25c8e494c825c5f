using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
  /// <summary>
  /// The task chain that reduces the full update catalog to the set of
  /// updates eligible for publication.  Each phase may tighten the
  /// result: first an explicit package-ID list, then a smart filter
  /// (--filter, --PublishRevisions, or the revision star search).  The
  /// remaining updates are either requested for the software update
  /// group or, under --Revise, replaced by the revised package.
  /// </summary>
  internal sealed class FilterUpdates
  {
    #region Nested Fields
    private readonly PublisherArguments _arguments;
    private readonly SettingsData _settingsData;
    private readonly ISmartFiltersController _smartFiltersController;
    private readonly IReadOnlyList<WsusUpdate> _wsusUpdates;

    private SmartFilterGroup? _savedFilter;
    private SmartFilterGroup? _selectedFilter;
    #endregion // Nested Fields

    #region Public Methods
    public FilterUpdates(PublisherArguments arguments, IReadOnlyList<WsusUpdate> wsusUpdates, SettingsData settingsData, ISmartFiltersController smartFiltersController)
    {
      Argument.NotNull(arguments);
      Argument.NotNull(wsusUpdates);
      Argument.NotNull(settingsData);

      _arguments = arguments;
      _wsusUpdates = wsusUpdates;
      _settingsData = settingsData;
      // Unlike the other arguments, the controller is not null-checked. Methods that use smart
      // filters need a non-null one.
      _smartFiltersController = smartFiltersController;
    }


    /// <summary>
    /// Keep only the packages named in --packagelist.  Unless Revise is in
    /// effect, the remaining updates are requested for the software
    /// update group; updates that are already published and up to date
    /// are left out unless --republish was specified.
    /// </summary>
    public async Task<(ReturnCode returnCode, bool addedToSug)> ApplyPackageListFilterAsync(List<PackageInfo> packageInfos, List<PackageInfo> filteredPackages)
    {
      Argument.NotNull(packageInfos);
      Argument.NotNull(filteredPackages);

      var (selectedPackageIds, returnCode) = GetSelectedPackageIds();
      if (returnCode != ReturnCode.Success)
      {
        return (returnCode, addedToSug: false);
      }

      // Unless the Revise parameter is in effect, add all the filtered updates to the software update group.
      if (_arguments.Revise || _arguments.ReviseContent)
      {
        // Under Revise the package list is read only to validate the file. The selected IDs are
        // not used, and the result comes solely from the revised package file.
        return FilterForRevisions(packageInfos, filteredPackages);
      }

      // The list is cleared before refilling, because AddToFilteredPackages inserts at the front
      // and would otherwise mix with stale entries.
      filteredPackages.Clear();
      (List<UpdateGroupState> updateGroups, bool addedToSug) = await FilterAndAddToUpdateGroupsAsync(filteredPackages, selectedPackageIds, packageInfos).ConfigureAwait(continueOnCapturedContext: false);
      // Group requests are stored only after the whole list has been walked, so that a failure in
      // the loop records none of them.
      await UpdateGroupStates.AddAllAsync(updateGroups).ConfigureAwait(continueOnCapturedContext: false);
      return (ReturnCode.Success, addedToSug);
    }


    /// <summary>
    /// Keep only the packages matched by the selected smart filter.
    /// </summary>
    [SuppressMessage("Major Code Smell", "S3358:Ternary operators should not be nested", Justification = "Okay")]
    [SuppressMessage("Major Code Smell", "S134:Control flow statements \"if\", \"switch\", \"for\", \"foreach\", \"while\", \"do\" and \"try\" should not be nested too deeply", Justification = "<Pending>")]
    public async Task<(ReturnCode returnCode, bool addedToSug)> ApplySmartFilterAsync(List<PackageInfo> packageInfos, List<PackageInfo> filteredPackages)
    {
      Argument.NotNull(packageInfos);
      Argument.NotNull(filteredPackages);

      try
      {
        bool addedToSug = false;
        IReadOnlyList<PackageInfo> sugList = Array.Empty<PackageInfo>();

        // _selectedFilter must have been set by LoadSmartFiltersAsync or SwapToFilter before this
        // call, or this dereference throws.
        if (_selectedFilter!.FilterGroupTypes == GroupTypes.PackageComposite)
        {
          PackageInfo[] applicableUpdates = packageInfos.Where((info) => info.CanBePublished(_arguments.Republish) && info.IsLanguageSelected).ToArray();
          filteredPackages.Clear();
          filteredPackages.AddRange(await SmartFilterQuery.ExecuteCompositeFilterAsync(applicableUpdates, _selectedFilter, _smartFiltersController.SmartFilters, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false));

          if (_arguments.AddAllToSug)
          {
            // The same filter is rerun over the complementary set, matches that cannot be
            // published, so those can be queued for the group without being republished.
            applicableUpdates = packageInfos.Where((info) => !info.CanBePublished(_arguments.Republish) && info.IsLanguageSelected).ToArray();
            sugList = await SmartFilterQuery.ExecuteCompositeFilterAsync(applicableUpdates, _selectedFilter, _smartFiltersController.SmartFilters, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
          }
        }
        else
        {
          if (string.Equals(_selectedFilter.Name, SmartFilterResources.SmartFilter_StarRevisedMetadata, StringComparison.OrdinalIgnoreCase))
          {
            // The revised-metadata filter bypasses the language and publishability checks. It
            // selects by presence in WSUS instead, and never queues group requests.
            return (ApplyRevisedMetadataFilter(packageInfos, filteredPackages), false);
          }

          PackageInfo[] applicableUpdates = packageInfos.Where((info) => info.CanBePublished(_arguments.Republish) && info.IsLanguageSelected).ToArray();
          filteredPackages.Clear();
          filteredPackages.AddRange(await SmartFilterQuery.ExecuteSingleFilterAsync(applicableUpdates, _selectedFilter, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false));

          if (_arguments.AddAllToSug)
          {
            applicableUpdates = packageInfos.Where((info) => !info.CanBePublished(_arguments.Republish) && info.IsLanguageSelected).ToArray();
            sugList = await SmartFilterQuery.ExecuteSingleFilterAsync(applicableUpdates, _selectedFilter, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
          }
        }

        if (_arguments.AddAllToSug && sugList.Count > 0)
        {
          var sugUpdateGroupList = new List<UpdateGroupState>();
          foreach (PackageInfo packageInfo in sugList)
          {
            // Every request is stamped with the current UTC time at the moment it is created.
            sugUpdateGroupList.Add(new UpdateGroupState(packageInfo.UniqueId, _arguments.SoftwareUpdateGroupName, _arguments.SoftwareUpdateGroupId, packageInfo.VendorName, packageInfo.ProductName, DateTime.UtcNow));
            Logging.WriteLog(Resources.CreatedRequestToAddToSoftwareUpdateGroup_3, packageInfo.Title, _arguments.SoftwareUpdateGroupId, _arguments.SoftwareUpdateGroupName);
          }

          addedToSug = true;
          await UpdateGroupStates.AddAllAsync(sugUpdateGroupList).ConfigureAwait(continueOnCapturedContext: false);
        }

        return (ReturnCode.Success, addedToSug);
      }
      catch (SmartFilterException e)
      {
        Logging.WriteLog(e);
        return (ReturnCode.Exception, addedToSug: false);
      }
    }


    /// <summary>
    /// When one of the parameters that requires a smart filter is
    /// specified, ensure that the smart filter store has been created
    /// and has been loaded into memory.
    /// </summary>
    public async Task<ReturnCode> LoadSmartFiltersIfNecessaryAsync()
    {
      // Every option that reads filters loads the store, even when only UseFilter picks a named
      // filter.
      if (_arguments.UseFilter || _settingsData.RevisionsPeriodicJobOption || _arguments.PublishRevisions || _arguments.Revise || _arguments.ReviseContent || _arguments.RecommendedProducts || _arguments.Cve)
      {
        return await LoadSmartFiltersAsync().ConfigureAwait(continueOnCapturedContext: false);
      }

      return ReturnCode.Success;
    }


    /// <summary>
    /// Put back the specified SmartFilter that was saved in the step above.
    /// </summary>
    public void SwapToOriginalFilter()
    {
      _selectedFilter = _savedFilter;
    }
    #endregion // Public Methods

    #region Private Methods
    /// <summary>
    /// Add packages to the filtered list in a way that makes sure that
    /// software updates are applied first and then bundles.
    /// </summary>
    private static void AddToFilteredPackages(IList<PackageInfo> filteredPackages, PackageInfo info)
    {
      if (info.IsBundle)
      {
        filteredPackages.Add(info);
        return;
      }

      // Software updates go to the front and bundles to the back, so every non-bundle ends up
      // ahead of every bundle. Non-bundles come out in reverse order of the package list.
      filteredPackages.Insert(0, info);
    }


    /// <summary>
    /// Apply the filter and keep only the packages that are already in
    /// WSUS and have not been edited there.
    /// </summary>
    private IReadOnlyList<PackageInfo> ApplyFilter(IReadOnlyList<PackageInfo> packageInfos, List<PackageInfo> filteredPackages, SmartFilterGroup filter)
    {
      IReadOnlyList<PackageInfo> updates = SmartFilterQuery.ExecuteSingleFilter(packageInfos, filter);
      filteredPackages.Clear();
      // A package is kept only when an update with the same ID exists in WSUS and is not marked as
      // edited there. An update that appears in the filter result but is missing from WSUS is
      // dropped from the output list. It is still returned to the caller as one of the filter's
      // matches.
      filteredPackages.AddRange(updates.Select((pkgInfo) => new { pkgInfo, wsusUpdate = _wsusUpdates.FirstOrDefault((update) => update.UniqueId == pkgInfo.PackageId) }).Where((t) => t.wsusUpdate != null && !t.wsusUpdate.IsEdited).Select((t) => t.pkgInfo));
      // The full unreduced match list is returned so the caller can report the matches that were
      // dropped.
      return updates;
    }


    /// <summary>
    /// Apply the predefined filter that finds updates with revised
    /// metadata and the detectoids that come with them.
    /// </summary>
    private ReturnCode ApplyRevisedMetadataFilter(IReadOnlyList<PackageInfo> packageInfos, List<PackageInfo> filteredPackages)
    {
      Argument.NotNull(filteredPackages);

      SmartFilterGroup revisedMetadata = _smartFiltersController.SmartFilters.FirstOrDefault((filter) => string.Equals(filter.Name, SmartFilterResources.SmartFilter_StarRevisedMetadata, StringComparison.OrdinalIgnoreCase))!;
      if (revisedMetadata == null)
      {
        Logging.WriteLog(SmartFilterResources.CannotFindRevisionsFilter, SmartFilterResources.SmartFilter_StarRevisedMetadata);
        return ReturnCode.Exception;
      }

      IReadOnlyList<PackageInfo> updates = ApplyFilter(packageInfos, filteredPackages, revisedMetadata);
      // Detectoids that matched are appended unless ApplyFilter already kept them, so a
      // detectoid appears only once in the list.
      filteredPackages.AddRange(updates.Where((update) => update.IsDetectoid && !filteredPackages.Contains(update)).ToList());

      // The difference is the number of matches left out of the list. For example, 5 matches with
      // 3 kept gives 2 updates reported as not applied.
      if (updates.Count - filteredPackages.Count > 0)
      {
        Logging.WriteLog(Resources.RevisionsNotApplied);
        foreach (PackageInfo pkg in updates.Where((pkg) => !filteredPackages.Contains(pkg)))
        {
          Logging.WriteLog(Resources.Indented_1, Logging.Id(pkg));
        }
      }

      int count = filteredPackages.Count;
      Logging.WriteLog(SmartFilterResources.UpdatesHaveRevisedMetadata, count);
      return ReturnCode.Success;
    }


    /// <summary>
    /// Keep the packages whose IDs were passed in and that can be
    /// published; for the others, create update group state entries
    /// when all updates are to be added to the software update group.
    /// </summary>
    private async Task<(List<UpdateGroupState> updateGroups, bool addedToSug)> FilterAndAddToUpdateGroupsAsync(IList<PackageInfo> filteredPackages, IEnumerable<Guid> selectedPackageIds, IReadOnlyList<PackageInfo> packageInfos)
    {
      bool addedToSug = false;
      var updateGroups = new List<UpdateGroupState>();

      foreach (Guid packageId in selectedPackageIds)
      {
        PackageInfo? packageInfo = packageInfos.FirstOrDefault((packageInfo) => packageInfo.UniqueId == packageId);

        if (packageInfo == null)
        {
          // IDs that are not in the catalog are logged and skipped. They are neither kept nor
          // queued.
          Logging.WriteLog(Resources.NotInCatalog_1, packageId.ToString("D", CultureInfo.InvariantCulture));
        }
        else if (packageInfo.CanBePublished(_arguments.Republish) || _arguments.Revise || _arguments.ReviseContent)
        {
          AddToFilteredPackages(filteredPackages, packageInfo);
        }
        else
        {
          if (_arguments.AddAllToSug)
          {
            addedToSug = true;
            updateGroups.Add(new UpdateGroupState(packageInfo.UniqueId, _arguments.SoftwareUpdateGroupName, _arguments.SoftwareUpdateGroupId, packageInfo.VendorName, packageInfo.ProductName, DateTime.UtcNow));
            Logging.WriteLog(Resources.CreatedRequestToAddToSoftwareUpdateGroup_3, packageInfo.Title, _arguments.SoftwareUpdateGroupId, _arguments.SoftwareUpdateGroupName);
          }

          // Each skipped package has its operation state set to NoChange whether or not it was
          // queued for the group. Database errors are only logged here, so one failure does not
          // stop the rest of the list.
          await TryUpdateOperationStateAsync(packageId).ConfigureAwait(continueOnCapturedContext: false);
        }
      }

      return (updateGroups, addedToSug);
    }


    /// <summary>
    /// Keep only the package matching the SoftwareDistributionPackage
    /// XML file specified in the Revised Sdp parameter.
    /// </summary>
    private (ReturnCode returnCode, bool addedToSug) FilterForRevisions(IEnumerable<PackageInfo> packageInfos, ICollection<PackageInfo> filteredPackages)
    {
      string revisedSdpXml = GetSdpXml();
      var revisedSdpPackageInfo = new PackageInfo(PackageParser.CreateSoftwareDistributionPackage(revisedSdpXml));

      WsusUpdate? wsusUpdate = _wsusUpdates.FirstOrDefault((update) => update.UniqueId == revisedSdpPackageInfo.PackageId);
      revisedSdpPackageInfo.IsInWsus = wsusUpdate != null;

      PackageInfo? foundInCatalog = packageInfos.FirstOrDefault((pkg) => pkg.PackageId == revisedSdpPackageInfo.PackageId);
      if (foundInCatalog != null)
      {
        // The catalog ID is copied only when the catalog has the same package. Otherwise the
        // package parsed from the file keeps whatever its constructor set.
        revisedSdpPackageInfo.CatalogId = foundInCatalog.CatalogId;
      }

      if (_arguments.Revise)
      {
        // Revise records the revision currently in WSUS. When the update is not in WSUS, it falls
        // back to revision 1. ReviseContent leaves PublishedRevision unchanged.
        revisedSdpPackageInfo.PublishedRevision = wsusUpdate?.RevisionId.RevisionNumber ?? 1;
      }

      filteredPackages.Clear();
      // The list is left holding exactly one entry, the package built from the revised file,
      // whatever it held before.
      filteredPackages.Add(revisedSdpPackageInfo);
      return (ReturnCode.Success, addedToSug: false);
    }


    /// <summary>
    /// Get the XML from the governing SoftwareDistributionPackage file, ignoring the DeployManifest added in SCCM 2012 R2.
    /// </summary>
    private string GetSdpXml()
    {
      string result = File.ReadAllText(_arguments.RevisedSdpPath!);
      // Ordinal search finds the exact closing tag regardless of the current culture. Only the
      // text after the first closing tag is treated as the package XML. A file without the tag is
      // used whole.
      int index = result.IndexOf("</DeployManifest>", StringComparison.Ordinal);
      if (index < 0)
      {
        return result;
      }

      return result.Substring(index + "</DeployManifest>".Length);
    }


    /// <summary>
    /// Read the file with the package IDs specified by the Package List parameter.
    /// </summary>
    private (HashSet<Guid>? selectedPackageIds, ReturnCode returnCode) GetSelectedPackageIds()
    {
      if (string.IsNullOrEmpty(_arguments.PackageListFileName) || !File.Exists(_arguments.PackageListFileName))
      {
        Logging.WriteLog(Resources.ErrorReadingFileX_1, _arguments.PackageListFileName!);
        return (selectedPackageIds: null, returnCode: ReturnCode.PackageListFileNotFound);
      }

      return PackageHandler.GetSelectedPackageIds(_arguments.PackageListFileName);
    }


    /// <summary>
    /// Load the smart filter store into memory when one of the
    /// parameters that requires it has been specified.
    /// </summary>
    [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "This is called off the UI thread.")]
    [SuppressMessage("Critical Code Smell", "S2139:Exceptions should be either logged or rethrown but not both", Justification = "This is called off the UI thread.")]
    private async Task<ReturnCode> LoadSmartFiltersAsync()
    {
      try
      {
        await _smartFiltersController!.LoadFiltersAsync(CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
      }
      catch (Exception e) when (e is DatabaseFrameworkException || e is DataException || e is VersionException)
      {
        Logging.WriteExceptionAndInnerExceptions(e);
        return ReturnCode.SmartFilterStoreIncompatible;
      }

      // A named filter is looked up only for --filter. For the other options, _selectedFilter
      // stays as it is until a swap sets it.
      if (_arguments.UseFilter)
      {
        _selectedFilter = _smartFiltersController.FindFilterByName(_arguments.FilterName);
        if (_selectedFilter == null)
        {
          Logging.WriteLog(Resources.FilterNotFound_2, _arguments.FilterName!);
          return ReturnCode.SmartFilterNotFound;
        }

        Logging.WriteLog(Resources.SmartFilterX_1, _selectedFilter.Name);
      }

      return ReturnCode.Success;
    }


    /// <summary>
    /// Update the operation state of the provided package ID and ignore any errors.
    /// </summary>
    private static async Task TryUpdateOperationStateAsync(Guid packageId)
    {
      try
      {
        await ActiveOperationStates.UpdateAsync(packageId, OperationStatus.NoChange, null, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
      }
      catch (Exception e) when (e is DatabaseFrameworkException || e is DataException || e is VersionException)
      {
        Logging.WriteLog(e.Message);
      }
    }
    #endregion // Private Methods

    #region FilterUpdates.SmartFilterStepTests
    /// <summary>
    /// Swap in the revisions filter and apply it to find the
    /// updates that have revised metadata.
    /// </summary>
    internal async Task<bool> SwapToRevisedFilterAsync(List<PackageInfo> packageInfos, List<PackageInfo> filteredPackages)
    {
      Argument.NotNull(packageInfos);
      Argument.NotNull(filteredPackages);

      // The current filter is saved so that SwapToOriginalFilter can restore it after the
      // revisions pass or on failure.
      _savedFilter = _selectedFilter;

      SmartFilterGroup? smartFilter = _smartFiltersController.SmartFilters.FirstOrDefault((filter) => string.Equals(filter.Name, SmartFilterResources.SmartFilter_StarRevisedMetadata, StringComparison.OrdinalIgnoreCase));
      if (smartFilter == null)
      {
        Logging.WriteLog(SmartFilterResources.CannotFindRevisionsFilter, SmartFilterResources.SmartFilter_StarRevisedMetadata);
        // The original filter is restored on every failure path, so a failed swap leaves the
        // selection unchanged.
        SwapToOriginalFilter();
        return false;
      }

      _selectedFilter = smartFilter;
      (ReturnCode returnCode, _) = await ApplySmartFilterAsync(packageInfos, filteredPackages).ConfigureAwait(continueOnCapturedContext: false);
      if (returnCode != ReturnCode.Success)
      {
        SwapToOriginalFilter();
        return false;
      }

      // On success the revisions filter stays selected. The caller must call SwapToOriginalFilter
      // to go back to the original.
      return true;
    }


    internal void SwapToFilter(SmartFilterGroup filter)
    {
      _selectedFilter = filter;
    }
    #endregion // FilterUpdates.SmartFilterStepTests
  }
}
