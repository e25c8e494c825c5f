// Stand-in for the site's software update synchronization: SyncNow reads the site's software update point (the update
// server its WSUS configuration names, else the site server itself, on the SSL port 8531 unless the configuration
// gives WSUSIISSSLPort) from the update server stand-in, at once: its categories become SMS_UpdateCategoryInstance
// rows (subscriptions kept), and the updates of subscribed products become SMS_SoftwareUpdate rows with their content
// (SMS_CIToContent); updates the server expired or no longer has are marked expired. The sync status is then done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.UpdateServices.Administration;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public sealed partial class SiteServer
    {
        private const int SyncDone = 6702;

        /// <summary>
        /// Takes no parameters, so a FullSync argument given to the SDK's
        /// SMS_SoftwareUpdate.SyncNow is never read here. Every sync reads all categories and
        /// updates, and its result carries only ReturnValue 0.
        /// </summary>
        private IResultObject SyncNow()
        {
            var configuration = Find("SMS_SCI_Component", new[] { Condition("ComponentName", "SMS_WSUS_CONFIGURATION_MANAGER") }).FirstOrDefault();
            var props = configuration != null && configuration.TryGetValue("Props", out var value) ? value as Dictionary<string, IResultObject> : null;
            string wsusServer = props != null && props.TryGetValue("DefaultWSUS", out var name) ? name["Value1"].StringValue : ServerName;
            int port = props != null && props.TryGetValue("WSUSIISSSLPort", out var sslPort) ? sslPort["Value"].IntegerValue : 8531;

            var updateServer = AdminProxy.GetUpdateServer(wsusServer, true, port);
            lock (_instances)
            {
                var categoryIds = new Dictionary<Guid, uint>();
                var categories = updateServer.GetUpdateCategories();
                foreach (var category in categories.OrderBy(Depth))
                {
                    var uniqueId = category.Type + ":" + category.Id;
                    var row = Find("SMS_UpdateCategoryInstance", new[] { Condition("CategoryInstance_UniqueID", uniqueId) }).FirstOrDefault();
                    if (row == null)
                    {
                        Store("SMS_UpdateCategoryInstance", row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                        {
                            ["CategoryInstance_UniqueID"] = uniqueId,
                            ["IsSubscribed"] = false
                        });
                    }

                    var parent = category.GetParentUpdateCategory();
                    row["AllowSubscription"] = true;
                    row["CategoryTypeName"] = category.Type.ToString();
                    row["LocalizedCategoryInstanceName"] = category.Title;
                    row["LocalizedPropertyLocaleID"] = (uint)CultureInfo.CurrentCulture.LCID;
                    row["ParentCategoryInstanceID"] = parent != null && categoryIds.TryGetValue(parent.Id, out var parentId) ? parentId : 0u;
                    row["SourceSite"] = SiteCode;
                    categoryIds[category.Id] = (uint)row["CategoryInstanceID"];
                }

                var subscribed = new HashSet<string>(
                    Find("SMS_UpdateCategoryInstance", new[] { Condition("IsSubscribed", "1"), Condition("CategoryTypeName", "Product") })
                        .Select(row => (string)row["LocalizedCategoryInstanceName"]),
                    StringComparer.OrdinalIgnoreCase);
                var updates = updateServer.GetUpdates().ToDictionary(update => update.Id.UpdateId.ToString());
                foreach (var row in Find("SMS_SoftwareUpdate", Enumerable.Empty<KeyValuePair<string, string>>()))
                {
                    row["IsExpired"] = !updates.TryGetValue((string)row["CI_UniqueID"], out var update) || update.PublicationState == PublicationState.Expired;
                }

                foreach (var update in updates.Values.Where(update => update.ProductTitles.Cast<string>().Any(subscribed.Contains)))
                {
                    var row = Find("SMS_SoftwareUpdate", new[] { Condition("CI_UniqueID", update.Id.UpdateId.ToString()) }).FirstOrDefault();
                    if (row == null)
                    {
                        Store("SMS_SoftwareUpdate", row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                        {
                            ["CI_UniqueID"] = update.Id.UpdateId.ToString()
                        });
                        Store("SMS_CIToContent", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                        {
                            ["CI_ID"] = row["CI_ID"],
                            ["ContentID"] = ++_lastId
                        });
                    }

                    row["RevisionNumber"] = (uint)update.Id.RevisionNumber;
                    row["LocalizedDisplayName"] = update.Title;
                    row["IsExpired"] = update.PublicationState == PublicationState.Expired;
                }

                var conditions = new[] { Condition("SiteCode", SiteCode), Condition("WSUSServerName", wsusServer) };
                var status = Find("SMS_SUPSyncStatus", conditions).FirstOrDefault();
                if (status == null)
                {
                    Store("SMS_SUPSyncStatus", status = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["SiteCode"] = SiteCode, ["WSUSServerName"] = wsusServer });
                }

                var now = DateTime.Now;
                status["LastSyncState"] = SyncDone;
                status["LastSyncStateTime"] = now;
                status["LastSuccessfulSyncTime"] = now;
                status["LastSyncErrorCode"] = 0;
            }

            return Out(0);
        }

        private static int Depth(IUpdateCategory category)
        {
            int depth = 0;
            for (var parent = category.GetParentUpdateCategory(); parent != null; parent = parent.GetParentUpdateCategory())
            {
                depth++;
            }

            return depth;
        }

        private static KeyValuePair<string, string> Condition(string name, string value) => new KeyValuePair<string, string>(name, value);
    }
}
