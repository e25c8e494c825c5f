/*
 * Each command becomes a WQL query, a method call or an object write on the connection's site
 * server, all through one WqlQuery that Dispose releases. Reads map query rows into small
 * read-only types; writes load or create an SMS object, set its properties and save it with Put.
 * Update groups, deployments and packages are keyed by SMS CI ids, so Guid update ids are first
 * turned into SMS updates by FindSmsUpdates. A synchronization is started with SyncNow and then
 * polled every five seconds until SMS_SUPSyncStatus reports done or failed or is missing, after
 * which categories gone from WSUS are unsubscribed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using Microsoft.ConfigurationManagement.ManagementProvider;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Emails;
using SYVIRIO.Controllers.Products;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// The console commands, run as WQL queries and methods on the site server of the connection.
    /// </summary>
    public sealed partial class SccmCommands : ISccmCommands
    {
        /// <summary>Site sync states of SMS_SUPSyncStatus.LastSyncState.</summary>
        private const int SyncStarted = 6701, SyncDone = 6702, SyncFailed = 6703, SyncInProgress = 6704;

        /// <summary>Client operation that makes clients evaluate their software updates.</summary>
        private const int EvaluateSoftwareUpdates = 4;

        /// <summary>A package's flag that enables binary differential replication.</summary>
        private const int BinaryDeltaFlag = 0x04000000;

        /// <summary>The status code that asks a receiver to reload its categories.</summary>
        private const int ReloadCategories = 1001;

        /// <summary>Microsoft's own categories are never third-party categories.</summary>
        private const string FirstPartyCompany = "Microsoft";

        /// <summary>
        /// Opened once per instance on the connection's server; every query, method call and object
        /// write goes through it.
        /// </summary>
        private readonly WqlQuery _wqlQuery;
        /// <summary>
        /// Site code written into new distribution point records; FindSyncStatus takes its site
        /// code as a parameter.
        /// </summary>
        private readonly string _siteCode;

        /// <summary>
        /// The connection itself is not kept; only its server name and site code are copied.
        /// </summary>
        public SccmCommands(ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            _wqlQuery = new WqlQuery(sccmConnection.ServerName);
            _siteCode = sccmConnection.SiteCode;
        }

        public IReadOnlyList<SccmClient> FindClients() =>
            Query("select ResourceId, Name from SMS_R_System where Client = 1")
                .Select(result => new SccmClient(UInt(result, "ResourceId"), (string)result.GetPropertyValue("Name")))
                .ToList();

        public IReadOnlyList<DeviceCollection> FindDeviceCollections() =>
            Query("select CollectionID, Name from SMS_Collection where CollectionType = 2")
                .Select(result => new DeviceCollection((string)result.GetPropertyValue("CollectionID"), (string)result.GetPropertyValue("Name")))
                .ToList();

        /// <summary>
        /// Highest revision among the SMS updates with this Guid, or 0 when none exists. Example:
        /// revisions 100 and 102 give 102.
        /// </summary>
        public uint FindSmsRevisionNumber(Guid updateId) =>
            FindSmsUpdates(updateId).Select(update => update.RevisionNumber).DefaultIfEmpty(0u).Max();

        public void InitiateClientUpdateCheckOperation(string collectionId)
        {
            // A null or empty id throws before any client operation is started.
            Argument.NotNullOrEmpty(collectionId, nameof(collectionId));

            // Starts the EvaluateSoftwareUpdates client operation on the target collection with a
            // single method call.
            _wqlQuery.ExecuteMethod("SMS_ClientOperation", "InitiateClientOperation", new Dictionary<string, object>
            {
                ["Type"] = EvaluateSoftwareUpdates,
                ["TargetCollectionID"] = collectionId
            });
        }

        /// <summary>
        /// Writes each category's IsSubscribed to every matching category instance; a category with
        /// no matching instance is passed over without error.
        /// </summary>
        public void SetSubscription(IReadOnlyList<Category> categories)
        {
            Argument.NotNull(categories, nameof(categories));

            foreach (var category in categories)
            {
                // QueryObjects is used here because its objects take property writes and Put,
                // which the rows from Query are not used for.
                foreach (var instance in _wqlQuery.QueryObjects(
                    $"select * from SMS_UpdateCategoryInstance where CategoryInstance_UniqueID = '{Escape(category.CategoryInstanceUniqueId)}'"))
                {
                    instance["IsSubscribed"].ObjectValue = category.IsSubscribed;
                    instance.Put();
                }
            }
        }

        #region ISccmSettingsCommands

        public long? FindAccountId(string account)
        {
            // Null when no SMS_Admin row has this logon name; when several match, the first wins.
            var admin = Query($"select AdminID from SMS_Admin where LogonName = '{Escape(account)}'").FirstOrDefault();
            // AdminID comes back boxed, and Convert reads it as a long whatever its integer type.
            return admin == null ? null : Convert.ToInt64(admin.GetPropertyValue("AdminID"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Role names are compared rather than ids, so the name is read from the role with this id;
        /// null when no such role is returned.
        /// </summary>
        public string FindCulturedFullAdministratorRole() =>
            (string)Query("select RoleName from SMS_Role where RoleID = 'SMS0001R'").FirstOrDefault()?.GetPropertyValue("RoleName");

        public EmailSettings FindEmailSettings()
        {
            // Null when the alert notification component is absent; otherwise each setting is read
            // as an embedded property.
            var component = Query("select * from SMS_SCI_Component where ComponentName = 'SMS_ALERT_NOTIFICATION'").FirstOrDefault();
            if (component == null)
            {
                return null;
            }

            // Numbers are unboxed straight to uint and non-zero counts as true; a property that
            // comes back null makes the unboxing throw.
            return new EmailSettings
            {
                AuthenticationMethod = (AuthenticationMethod)(uint)component.GetEmbeddedPropertyValue("AuthenticationMethod", ConfigItemPropertyType.UInt32),
                Enabled = (uint)component.GetEmbeddedPropertyValue("EnableSmtpSetting", ConfigItemPropertyType.UInt32) != 0,
                EnableSmtpSetting = (uint)component.GetEmbeddedPropertyValue("EnableSmtpSetting", ConfigItemPropertyType.UInt32) != 0,
                Name = (string)component.GetEmbeddedPropertyValue("UserName", ConfigItemPropertyType.String),
                Port = (uint)component.GetEmbeddedPropertyValue("Port", ConfigItemPropertyType.UInt32),
                SendFrom = (string)component.GetEmbeddedPropertyValue("SendFrom", ConfigItemPropertyType.String),
                ServerFqdn = (string)component.GetEmbeddedPropertyValue("ServerFqdn", ConfigItemPropertyType.String)
            };
        }

        /// <summary>
        /// True when the admin's Categories hold SMS00ALL in any letter case; an unknown admin id
        /// gives an empty list and so false.
        /// </summary>
        public bool HasSecurityScopeOfAll(long adminId) =>
            AdminValues(adminId, "Categories").Contains("SMS00ALL", StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Case is ignored under the current culture, matching the role name read by
        /// FindCulturedFullAdministratorRole.
        /// </summary>
        public bool HasSpecifiedRole(long adminId, string desiredRole) =>
            AdminValues(adminId, "RoleNames").Contains(desiredRole, StringComparer.CurrentCultureIgnoreCase);

        #endregion

        #region ISccmDeploymentCommands

        /// <summary>
        /// Returns true after the assignment is saved; an SmsException is logged and gives false,
        /// while other exceptions propagate.
        /// </summary>
        public bool AddDeploymentAssignment(DeploymentOptions deploymentOptions)
        {
            Argument.NotNull(deploymentOptions, nameof(deploymentOptions));

            try
            {
                var assignment = _wqlQuery.Connection.CreateInstance("SMS_UpdatesAssignment");
                assignment["AssignmentName"].StringValue = deploymentOptions.Name;
                assignment["AssignmentDescription"].StringValue = deploymentOptions.Description;
                assignment["AssignedCIs"].ObjectValue = deploymentOptions.UpdateIds.Select(id => (uint)id).ToArray();
                // A group id of zero or less is stored as 0.
                assignment["AssignedUpdateGroup"].ObjectValue = deploymentOptions.SoftwareUpdateGroupId > 0 ? (uint)deploymentOptions.SoftwareUpdateGroupId : 0u;
                assignment["TargetCollectionID"].StringValue = deploymentOptions.TargetCollectionId;
                // UseGMTTimes below tells the site how to read these offset-less times.
                assignment["StartTime"].StringValue = ToDmtf(deploymentOptions.Available);
                assignment["EnforcementDeadline"].StringValue = ToDmtf(deploymentOptions.Deadline);
                assignment["UseGMTTimes"].BooleanValue = deploymentOptions.UseUtc;
                // Required deployments get AssignmentAction 2; every other deployment type gets 1.
                assignment["AssignmentAction"].IntegerValue = deploymentOptions.DeploymentType == DeploymentProfile.DeploymentTypeRequired ? 2 : 1;
                assignment["DPLocality"].IntegerValue = deploymentOptions.Locality;
                // NotifyUser is set only for show-all and UserUIExperience for anything but hide,
                // so a setting that is neither gives false then true.
                assignment["NotifyUser"].BooleanValue = deploymentOptions.Notifications == DeploymentProfile.NotificationsShowAll;
                assignment["UserUIExperience"].BooleanValue = deploymentOptions.Notifications != DeploymentProfile.NotificationsHide;
                assignment["SuppressReboot"].IntegerValue = deploymentOptions.SuppressReboot;
                assignment["OverrideServiceWindows"].BooleanValue = deploymentOptions.InstallOutsideOfServiceWindows;
                assignment["RebootOutsideOfServiceWindows"].BooleanValue = deploymentOptions.RebootOutsideOfServiceWindows;
                assignment["RaiseMomAlertsOnFailure"].BooleanValue = deploymentOptions.AlertOnFailure;
                assignment["DisableMomAlerts"].BooleanValue = deploymentOptions.DisableAlert;
                assignment["WoLEnabled"].BooleanValue = deploymentOptions.WakeOnLan;
                assignment["RequirePostRebootFullScan"].BooleanValue = deploymentOptions.ReevaluateOnReboot;
                assignment["SoftDeadlineEnabled"].BooleanValue = deploymentOptions.DelayEnforcement;
                // New assignments are always created enabled.
                assignment["Enabled"].BooleanValue = true;
                assignment.Put();
                return true;
            }
            catch (SmsException ex)
            {
                Logging.WriteLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Nothing is checked here, so a bad package id or path surfaces only when Put fails.
        /// </summary>
        public void AddDeploymentPackageToDistributionPoint(string packageId, string path)
        {
            var distributionPoint = _wqlQuery.Connection.CreateInstance("SMS_DistributionPoint");
            distributionPoint["PackageID"].StringValue = packageId;
            distributionPoint["ServerNALPath"].StringValue = path;
            distributionPoint["SiteCode"].StringValue = _siteCode;
            distributionPoint.Put();
        }

        public void AddOrUpdateDeploymentProfile(DeploymentProfile profile)
        {
            Argument.NotNull(profile, nameof(profile));

            // BuildXml has to run first, because XmlData is read from it further down.
            profile.BuildXml();
            // An existing template found by the profile's id is updated; otherwise a new
            // SMS_Template is created.
            var template = FindTemplate(profile) ?? _wqlQuery.Connection.CreateInstance("SMS_Template");
            // An existing template keeps its unique id; a new one takes the profile id, or a fresh
            // Guid when the profile has none, which is not written back, so saving the same
            // id-less profile twice creates two templates.
            if (template["CI_UniqueID"].StringValue == null)
            {
                template["CI_UniqueID"].StringValue = (profile.Id == Guid.Empty ? Guid.NewGuid() : profile.Id).ToString();
            }

            template["Name"].StringValue = profile.Name;
            template["Description"].StringValue = profile.Description;
            template["Data"].StringValue = profile.XmlData;
            // Stamped with the current UTC time written through ToDmtf.
            template["DateLastModified"].StringValue = ToDmtf(DateTime.UtcNow);
            template.Put();
        }

        /// <summary>
        /// Returns how many updates had content added; an update with no SMS content ids is skipped
        /// and not counted, and each counted update costs one AddUpdateContent call.
        /// </summary>
        public int AddUpdatesToDeploymentPackage(string packageId, IReadOnlyList<WsusUpdate> updates, string wsusServerName)
        {
            Argument.NotNull(updates, nameof(updates));

            int added = 0;
            foreach (var update in updates)
            {
                // One WSUS update can map to several SMS updates, and each of those to several
                // content ids, all flattened into one array.
                var contentIds = MapToSmsUpdate(new[] { update }).SelectMany(smsUpdate => ContentIds(smsUpdate.SmsId)).ToArray();
                if (contentIds.Length == 0)
                {
                    continue;
                }

                // Every content id of the update gets the same source path, the update's folder in
                // the WSUS server's share, e.g. \\wsus01\UpdateServicesPackages\{UniqueId}.
                _wqlQuery.ExecuteMethod($"SMS_SoftwareUpdatesPackage.PackageID='{Escape(packageId)}'", "AddUpdateContent", new Dictionary<string, object>
                {
                    ["ContentIDs"] = contentIds,
                    ["ContentSourcePath"] = contentIds.Select(_ => $@"\\{wsusServerName}\UpdateServicesPackages\{update.UniqueId}").ToArray(),
                    ["bRefreshDPs"] = true
                });
                added++;
            }

            return added;
        }

        /// <summary>
        /// Returns true once saved; an SmsException is logged and gives false, and the new package
        /// id is not returned.
        /// </summary>
        public bool CreateDeploymentPackage(string name, string description, string sourcePath, int priority, bool binaryDelta)
        {
            try
            {
                // PkgFlags carries only the binary delta bit when asked for, else 0.
                var package = _wqlQuery.Connection.CreateInstance("SMS_SoftwareUpdatesPackage");
                package["Name"].StringValue = name;
                package["Description"].StringValue = description;
                package["PkgSourcePath"].StringValue = sourcePath;
                package["PkgSourceFlag"].IntegerValue = 2;
                package["Priority"].IntegerValue = priority;
                package["PkgFlags"].IntegerValue = binaryDelta ? BinaryDeltaFlag : 0;
                package.Put();
                return true;
            }
            catch (SmsException ex)
            {
                Logging.WriteLog(ex);
                return false;
            }
        }

        public void DeleteDeploymentProfile(DeploymentProfile profile)
        {
            Argument.NotNull(profile, nameof(profile));

            // Nothing happens when the profile has no id or no stored template matches it.
            FindTemplate(profile)?.Delete();
        }

        /// <summary>
        /// AssignedCIs holds SMS update ids; a missing list becomes an empty list through UInts.
        /// </summary>
        public IReadOnlyList<DeploymentAssignment> FindAllDeploymentAssignments() =>
            Query("select * from SMS_UpdatesAssignment")
                .Select(result => new DeploymentAssignment(UInt(result, "AssignmentID"), (string)result.GetPropertyValue("AssignmentName"), UInts(result, "AssignedCIs")))
                .ToList();

        public IReadOnlyList<DeploymentPackage> FindDeploymentPackages() =>
            Query("select * from SMS_SoftwareUpdatesPackage")
                .Select(result => new DeploymentPackage((string)result.GetPropertyValue("PackageID"), (string)result.GetPropertyValue("Name"),
                    (string)result.GetPropertyValue("Description"), (string)result.GetPropertyValue("PkgSourcePath")))
                .ToList();

        /// <summary>
        /// Throws if a template's CI_UniqueID is not a Guid or its DateLastModified is shorter than
        /// 14 characters.
        /// </summary>
        public IReadOnlyList<DeploymentProfile> FindDeploymentProfiles() =>
            Query("select * from SMS_Template")
                .Select(result => new DeploymentProfile(new Guid((string)result.GetPropertyValue("CI_UniqueID")), (string)result.GetPropertyValue("Name"),
                    (string)result.GetPropertyValue("Description"), (string)result.GetPropertyValue("Data"),
                    FromDmtf((string)result.GetPropertyValue("DateLastModified"))))
                .ToList();

        /// <summary>
        /// Each site system holding the distribution point role, with the NAL path that
        /// AddDeploymentPackageToDistributionPoint takes.
        /// </summary>
        public IReadOnlyList<DistributionPoint> FindDistributionPoints() =>
            Query("select * from SMS_SystemResourceList where RoleName = 'SMS Distribution Point'")
                .Select(result => new DistributionPoint((string)result.GetPropertyValue("ServerName"), (string)result.GetPropertyValue("NALPath")))
                .ToList();

        /// <summary>
        /// Plain deployments and automatic deployment rules are merged into one list, deployments
        /// first; collection names are looked up once and matched to ids ignoring case.
        /// </summary>
        public IReadOnlyList<UpdateDeployment> FindScheduledDeployments()
        {
            var collections = FindDeviceCollections().ToDictionary(collection => collection.Id, collection => collection.Name, StringComparer.OrdinalIgnoreCase);
            // A missing or unknown target collection id gives a null collection name.
            string CollectionName(WqlQueryResult result) =>
                collections.TryGetValue((string)result.GetPropertyValue("TargetCollectionID") ?? string.Empty, out var name) ? name : null;

            // Schedule keeps the raw start time string; a missing Enabled value counts as false.
            var deployments = Query("select * from SMS_UpdatesAssignment")
                .Select(result => new UpdateDeployment
                {
                    Name = (string)result.GetPropertyValue("AssignmentName"),
                    Description = (string)result.GetPropertyValue("AssignmentDescription"),
                    CollectionName = CollectionName(result),
                    Schedule = (string)result.GetPropertyValue("StartTime"),
                    Enabled = Convert.ToBoolean(result.GetPropertyValue("Enabled") ?? false, CultureInfo.InvariantCulture)
                });
            // Rules carry their schedule and last run time as read, are flagged IsAutoDeployment,
            // and read their enabled state from AutoDeploymentEnabled.
            var rules = Query("select * from SMS_AutoDeployment")
                .Select(result => new UpdateDeployment
                {
                    Name = (string)result.GetPropertyValue("Name"),
                    Description = (string)result.GetPropertyValue("Description"),
                    CollectionName = CollectionName(result),
                    Schedule = (string)result.GetPropertyValue("Schedule"),
                    LastRunTime = (string)result.GetPropertyValue("LastRunTime"),
                    IsAutoDeployment = true,
                    Enabled = Convert.ToBoolean(result.GetPropertyValue("AutoDeploymentEnabled") ?? false, CultureInfo.InvariantCulture)
                });
            // Concat and ToList run both lazy projections here, issuing no further queries.
            return deployments.Concat(rules).ToList();
        }

        /// <summary>
        /// Returns the Guids of updates whose content is not wholly in the package or that have no
        /// content at all; an SMS id with no SMS_SoftwareUpdate row is left out.
        /// </summary>
        public IReadOnlyList<Guid> FindUpdatesNotInDeploymentPackage(string packageId, IReadOnlyList<int> smsUpdates)
        {
            Argument.NotNull(smsUpdates, nameof(smsUpdates));

            // The package's content ids are loaded once into a set, so each update costs one
            // content query instead of one per package row.
            var inPackage = new HashSet<uint>(Query($"select * from SMS_PackageToContent where PackageID = '{Escape(packageId)}'").Select(result => UInt(result, "ContentID")));
            var missing = new List<Guid>();
            foreach (var smsId in smsUpdates)
            {
                var contentIds = ContentIds((uint)smsId);
                // Example: content {11, 12} with only 11 in the package counts as missing, and so
                // does an update with no content.
                if (contentIds.Count == 0 || !contentIds.All(inPackage.Contains))
                {
                    // One extra query per missing update reads its Guid.
                    var update = Query($"select * from SMS_SoftwareUpdate where CI_ID = {smsId}").FirstOrDefault();
                    if (update != null)
                    {
                        missing.Add(new Guid((string)update.GetPropertyValue("CI_UniqueID")));
                    }
                }
            }

            return missing;
        }

        /// <summary>
        /// Removes each content id of the given updates from every package that holds it, with one
        /// RemoveContent call per package and content id.
        /// </summary>
        public void RemoveUpdatesFromDeploymentPackages(IReadOnlyList<uint> updateIds)
        {
            Argument.NotNull(updateIds, nameof(updateIds));

            // ContentIds runs one query per update id.
            foreach (var contentId in updateIds.SelectMany(ContentIds))
            {
                foreach (var packageContent in Query($"select * from SMS_PackageToContent where ContentID = {contentId}"))
                {
                    // Each package is addressed by its PackageID key taken from the mapping row.
                    _wqlQuery.ExecuteMethod($"SMS_SoftwareUpdatesPackage.PackageID='{packageContent.GetPropertyValue("PackageID")}'", "RemoveContent",
                        new Dictionary<string, object> { ["ContentIDs"] = new[] { contentId }, ["bRefreshDPs"] = true });
                }
            }
        }

        public void RemoveUpdatesFromDeployments(IReadOnlyList<DeploymentAssignment> allDeploymentAssignments, IReadOnlyList<uint> updateIds)
        {
            Argument.NotNull(allDeploymentAssignments, nameof(allDeploymentAssignments));
            Argument.NotNull(updateIds, nameof(updateIds));

            // Only assignments sharing at least one update with updateIds are touched. Example:
            // assigned {1, 2} minus {2} keeps {1}; minus {1, 2} deletes the assignment.
            foreach (var deployment in allDeploymentAssignments.Where(deployment => deployment.AssignedUpdates.Intersect(updateIds).Any()))
            {
                foreach (var assignment in _wqlQuery.QueryObjects($"select * from SMS_UpdatesAssignment where AssignmentID = {deployment.AssignmentId}"))
                {
                    // The remaining list comes from the passed assignment, not from the freshly
                    // loaded object, so the passed list must match the site.
                    var remaining = deployment.AssignedUpdates.Except(updateIds).ToArray();
                    if (remaining.Length == 0)
                    {
                        assignment.Delete();
                        continue;
                    }

                    assignment["AssignedCIs"].ObjectValue = remaining;
                    assignment.Put();
                }
            }
        }

        #endregion

        #region ISccmSoftwareCommands

        /// <summary>
        /// The inventory query runs on a pool thread, cancellation is checked per row, and rows
        /// equal in name, publisher, version and product id collapse to the first one.
        /// </summary>
        public Task<IReadOnlyList<InstalledClientSoftware>> FindAllSoftwareInstalledOnClientsAsync(CancellationToken cancellationToken) =>
            Task.Run(() =>
            {
                var software = new List<InstalledClientSoftware>();
                foreach (var result in Query("select DisplayName0, Publisher0, Version0, ProdID0 from SMS_G_System_ADD_REMOVE_PROGRAMS"))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    software.Add(new InstalledClientSoftware((string)result.GetPropertyValue("DisplayName0"), (string)result.GetPropertyValue("Publisher0"),
                        (string)result.GetPropertyValue("Version0"), (string)result.GetPropertyValue("ProdID0")));
                }

                // The cast makes the lambda return IReadOnlyList, matching the task's result type.
                return (IReadOnlyList<InstalledClientSoftware>)software
                    .GroupBy(item => (item.DisplayName, item.Publisher, item.Version, item.ProductId))
                    .Select(group => group.First())
                    .ToList();
            }, cancellationToken);

        /// <summary>
        /// Builds the subscription view from the same third-party categories
        /// FindPublishedThirdPartyCategories returns.
        /// </summary>
        public IReadOnlyList<Category> FindCategorySubscriptions() => Category.BuildSccmCategories(FindPublishedThirdPartyCategories());

        public IReadOnlyList<Category> FindPublishedThirdPartyCategories()
        {
            // Only categories that allow subscription are read.
            var results = Query("select * from SMS_UpdateCategoryInstance where AllowSubscription = 1");
            // CategoriesToIgnore picks ids from the first-party company's rows, and every row with
            // such an id is dropped.
            var ignore = Category.CategoriesToIgnore(FirstPartyCompany, results);
            return results.Where(result => !ignore.Contains(Category.CategoryId(result))).Select(result => new Category(result)).ToList();
        }

        #endregion

        #region ISccmSynchronizationCommands

        public (DateTime lastCategoriesSync, DateTime lastUpdatesSync) LastSynchronizationTimes(string siteCode, string wsusServerName)
        {
            var status = FindSyncStatus(siteCode, wsusServerName);
            // Both times are MinValue when no status row matches; otherwise the last state time
            // and the last successful sync time.
            return status == null
                ? (DateTime.MinValue, DateTime.MinValue)
                : (DateValue(status, "LastSyncStateTime"), DateValue(status, "LastSuccessfulSyncTime"));
        }

        public Task<bool> StartSynchronizationAsync(SettingsData settingsData, bool fullSync, IProgress<CodedMessage> progress)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            // Reports the start before calling SyncNow and yields true only when SyncNow returns
            // 0; settingsData is only checked for null.
            return Task.Run(() =>
            {
                Report(progress, SyncStarted, Resources.SynchronizeCategoriesStart);
                return SynchronizeNow(fullSync) == 0;
            });
        }

        public int SynchronizeNow(bool fullSync)
        {
            Logging.WriteLog(Resources.SynchronizeCategoriesStart);
            var result = _wqlQuery.ExecuteMethod("SMS_SoftwareUpdate", "SyncNow", new Dictionary<string, object> { ["FullSync"] = fullSync });
            // A missing ReturnValue counts as 0.
            return Convert.ToInt32(result.GetPropertyValue("ReturnValue") ?? 0, CultureInfo.InvariantCulture);
        }

        #endregion

        #region ISccmWsusCommands

        public async Task MonitorSynchronizationStatusAsync(IWsusConnection wsusConnection, SettingsData settingsData, IProgress<CodedMessage> progress)
        {
            Argument.NotNull(wsusConnection, nameof(wsusConnection));
            Argument.NotNull(settingsData, nameof(settingsData));

            // Polls every five seconds with no time limit until the status is done, failed or
            // missing; every ending sends a ReloadCategories report.
            while (true)
            {
                var status = FindSyncStatus(_siteCode, settingsData.WsusServerName);
                // A missing status becomes state 0 and ends the loop; a missing LastSyncState with
                // a status row present keeps it polling.
                int state = status == null ? 0 : Convert.ToInt32(status.GetPropertyValue("LastSyncState") ?? 0, CultureInfo.InvariantCulture);
                if (state == SyncDone || state == SyncFailed || status == null)
                {
                    // The outcome text is given true only for SyncDone.
                    string outcome = string.Format(CultureInfo.CurrentCulture, Resources.SynchronizeCategoriesOutcome_1, state == SyncDone);
                    Logging.WriteLog(outcome);
                    if (state == SyncDone)
                    {
                        // Only a finished sync unsubscribes deleted categories, and it does so
                        // without log lines per category.
                        await UnsubscribeFromDeletedCategoriesAsync(wsusConnection, false).ConfigureAwait(false);
                    }

                    Report(progress, ReloadCategories, outcome);
                    return;
                }

                // Any other state, unknown codes included, is reported as in progress unless it is
                // SyncStarted.
                Report(progress, state == SyncStarted ? SyncStarted : SyncInProgress, Resources.SynchronizeCategoriesStart);
                await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
        }

        public Task UnsubscribeFromDeletedCategoriesAsync(IWsusConnection wsusConnection, bool warnUser)
        {
            Argument.NotNull(wsusConnection, nameof(wsusConnection));

            // Categories still subscribed on the site but absent from WSUS are unsubscribed;
            // warnUser only adds one log line per such category.
            return Task.Run(() =>
            {
                // Ids of the categories WSUS still has, in a set for quick lookup.
                var existing = new HashSet<Guid>(wsusConnection.CreateAccessor().ExistingCategories().Select(category => category.Id));
                var deleted = FindPublishedThirdPartyCategories().Where(category => category.IsSubscribed && !existing.Contains(category.Id)).ToList();
                foreach (var category in deleted)
                {
                    category.IsSubscribed = false;
                    if (warnUser)
                    {
                        Logging.WriteLog(Resources.UnsubscribedDeletedCategory_1, category.Name);
                    }
                }

                // Runs even when nothing was deleted, in which case nothing is written.
                SetSubscription(deleted);
            });
        }

        #endregion

        #region ISccmSoftwareUpdateGroupCommands

        public IReadOnlyList<Guid> AddToSoftwareUpdateGroup(uint groupId, string groupName, IReadOnlyList<Guid> updateIdsToAdd)
        {
            Argument.NotNull(updateIdsToAdd, nameof(updateIdsToAdd));

            // Each Guid can map to several SMS updates; a Guid with no SMS update contributes
            // nothing.
            var smsUpdates = updateIdsToAdd.SelectMany(FindSmsUpdates).ToList();
            var added = new HashSet<uint>(AddToSoftwareUpdateGroup(groupId, groupName, smsUpdates.Select(update => update.SmsId).ToList()));
            // Returns each Guid once when at least one of its SMS ids was added, so nothing comes
            // back when the group is missing.
            return smsUpdates.Where(update => added.Contains(update.SmsId)).Select(update => update.UpdateId).Distinct().ToList();
        }

        public IReadOnlyList<uint> AddToSoftwareUpdateGroup(uint groupId, string groupName, IReadOnlyList<uint> smsIdsToAdd)
        {
            Argument.NotNull(smsIdsToAdd, nameof(smsIdsToAdd));

            // An unknown group is logged and gives an empty list, leaving the site unchanged.
            var group = _wqlQuery.QueryObjects($"select * from SMS_AuthorizationList where CI_ID = {groupId}").FirstOrDefault();
            if (group == null)
            {
                Logging.WriteLog(Resources.SoftwareUpdateGroupNotFound_2, groupId, groupName);
                return Array.Empty<uint>();
            }

            group["Updates"].ObjectValue = UInts(group["Updates"].ObjectValue).Union(smsIdsToAdd).ToArray();
            group.Put();
            // Example: group {1, 2} plus [2, 3, 3] stores {1, 2, 3} and returns [2, 3], counting
            // ids already present as added.
            return smsIdsToAdd.Distinct().ToList();
        }

        public SoftwareUpdateGroup CreateSoftwareUpdateGroup(string name, string description, IReadOnlyList<int> smsUpdateIds)
        {
            Argument.NotNullOrEmpty(name, nameof(name));

            var group = _wqlQuery.Connection.CreateInstance("SMS_AuthorizationList");
            group["LocalizedDisplayName"].StringValue = name;
            group["LocalizedDescription"].StringValue = description;
            // A null list creates an empty group; the new id is read from the object after Put.
            group["Updates"].ObjectValue = (smsUpdateIds ?? Array.Empty<int>()).Select(id => (uint)id).ToArray();
            group.Put();
            return new SoftwareUpdateGroup(Convert.ToUInt32(group["CI_ID"].ObjectValue, CultureInfo.InvariantCulture), name, description);
        }

        /// <summary>
        /// First group whose name matches ignoring case, or null.
        /// </summary>
        public SoftwareUpdateGroup FindSoftwareUpdateGroup(string groupName) =>
            FindSoftwareUpdateGroups().FirstOrDefault(group => string.Equals(group.Name, groupName, StringComparison.OrdinalIgnoreCase));

        public IReadOnlyList<SoftwareUpdateGroup> FindSoftwareUpdateGroups() =>
            Query("select * from SMS_AuthorizationList")
                .Select(result => new SoftwareUpdateGroup(UInt(result, "CI_ID"), (string)result.GetPropertyValue("LocalizedDisplayName"),
                    (string)result.GetPropertyValue("LocalizedDescription")))
                .ToList();

        public IReadOnlyList<uint> FindSoftwareUpdatesInGroup(int groupId) =>
            Query($"select * from SMS_AuthorizationList where CI_ID = {groupId}").SelectMany(result => UInts(result, "Updates")).ToList();

        public IReadOnlyList<SoftwareUpdate> FindSoftwareUpdatesInGroups(IReadOnlyList<WsusUpdate> wsusUpdates)
        {
            // ToDictionary throws when two entries map to the same SMS id.
            var smsUpdates = MapToSmsUpdate(wsusUpdates).ToDictionary(update => update.SmsId);
            // One SoftwareUpdate per group that holds a given update; an update in no group yields
            // nothing.
            return Query("select * from SMS_AuthorizationList")
                .SelectMany(group => UInts(group, "Updates")
                    .Where(smsUpdates.ContainsKey)
                    .Select(smsId => new SoftwareUpdate(UInt(group, "CI_ID"), smsId, smsUpdates[smsId].UpdateId)))
                .ToList();
        }

        public IReadOnlyList<SmsUpdate> MapToSmsUpdate(IReadOnlyList<WsusUpdate> publishedUpdates)
        {
            Argument.NotNull(publishedUpdates, nameof(publishedUpdates));

            // An update with no SMS counterpart contributes nothing and one with several revisions
            // contributes several, so the result can differ in length from the input.
            return publishedUpdates.SelectMany(update => FindSmsUpdates(update.UniqueId)).ToList();
        }

        public void RemoveFromSoftwareUpdateGroups(IReadOnlyList<SoftwareUpdate> updatesToRemove)
        {
            Argument.NotNull(updatesToRemove, nameof(updatesToRemove));

            // Removals are grouped by group id, so each group is loaded and saved once; ids not in
            // a group are ignored.
            foreach (var byGroup in updatesToRemove.GroupBy(update => update.GroupId))
            {
                foreach (var group in _wqlQuery.QueryObjects($"select * from SMS_AuthorizationList where CI_ID = {byGroup.Key}"))
                {
                    group["Updates"].ObjectValue = UInts(group["Updates"].ObjectValue).Except(byGroup.Select(update => update.SmsId)).ToArray();
                    group.Put();
                }
            }
        }

        #endregion

        public void Dispose()
        {
            // Disposes the shared WqlQuery that every command uses.
            _wqlQuery.Dispose();
        }

        /// <summary>A local time as a WMI date (yyyyMMddHHmmss.ffffff with the offset left open).</summary>
        private static string ToDmtf(DateTime time) => time.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + "+***";

        /// <summary>
        /// Only the first 14 characters are read, so fractions and offset are dropped and the
        /// result has Kind Unspecified; a shorter string throws.
        /// </summary>
        private static DateTime FromDmtf(string dmtf) => DateTime.ParseExact(dmtf.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        private static DateTime DateValue(WqlQueryResult result, string propertyName)
        {
            object value = result.GetPropertyValue(propertyName);
            // A string is parsed as a WMI date, a DateTime is kept, and null or any other value
            // gives MinValue.
            return value is string dmtf ? FromDmtf(dmtf) : value as DateTime? ?? DateTime.MinValue;
        }

        /// <summary>
        /// A null property converts to 0.
        /// </summary>
        private static uint UInt(WqlQueryResult result, string propertyName) =>
            Convert.ToUInt32(result.GetPropertyValue(propertyName), CultureInfo.InvariantCulture);

        /// <summary>A value for a WQL string literal: backslashes and quotes escaped.</summary>
        private static string Escape(string value) => value?.Replace(@"\", @"\\").Replace("'", @"\'");

        private static IReadOnlyList<uint> UInts(WqlQueryResult result, string propertyName) => UInts(result.GetPropertyValue(propertyName));

        /// <summary>
        /// Any non-string sequence becomes a list of uint; null, a string or a single value gives
        /// an empty list.
        /// </summary>
        private static IReadOnlyList<uint> UInts(object value) =>
            value is System.Collections.IEnumerable items && !(value is string)
                ? items.Cast<object>().Select(item => Convert.ToUInt32(item, CultureInfo.InvariantCulture)).ToList()
                : Array.Empty<uint>();

        /// <summary>
        /// Collects a string-array property over matching admins; a property that is not a string
        /// sequence counts as empty.
        /// </summary>
        private IReadOnlyList<string> AdminValues(long adminId, string propertyName) =>
            Query($"select * from SMS_Admin where AdminID = {adminId}")
                .SelectMany(result => (result.GetPropertyValue(propertyName) as IEnumerable<string>) ?? Enumerable.Empty<string>())
                .ToList();

        /// <summary>
        /// Content ids of one SMS update; empty when it has none.
        /// </summary>
        private IReadOnlyList<uint> ContentIds(uint smsId) =>
            Query($"select * from SMS_CIToContent where CI_ID = {smsId}").Select(result => UInt(result, "ContentID")).ToList();

        private IResultObject FindTemplate(DeploymentProfile profile) =>
            profile.Id == Guid.Empty
                ? null
                : _wqlQuery.QueryObjects($"select * from SMS_Template where CI_UniqueID = '{profile.Id}'").FirstOrDefault();

        /// <summary>
        /// One SmsUpdate per matching row with its CI_ID and revision, so one Guid can yield
        /// several.
        /// </summary>
        private IReadOnlyList<SmsUpdate> FindSmsUpdates(Guid updateId) =>
            Query($"select * from SMS_SoftwareUpdate where CI_UniqueID = '{updateId}'")
                .Select(result => new SmsUpdate(UInt(result, "CI_ID"), updateId, UInt(result, "RevisionNumber")))
                .ToList();

        /// <summary>
        /// First matching sync status row, or null when none matches.
        /// </summary>
        private WqlQueryResult FindSyncStatus(string siteCode, string wsusServerName) =>
            Query($"select * from SMS_SUPSyncStatus where SiteCode = '{Escape(siteCode)}' and WSUSServerName = '{Escape(wsusServerName)}'").FirstOrDefault();

        /// <summary>
        /// Every read-only query goes through here and comes back as a list.
        /// </summary>
        private IReadOnlyList<WqlQueryResult> Query(string query) => _wqlQuery.RunQuery(query);

        private static void Report(IProgress<CodedMessage> progress, int statusCode, string message)
        {
            // A null progress is allowed and simply gets no report.
            progress?.Report(new CodedMessage(statusCode, message));
        }
    }
}
