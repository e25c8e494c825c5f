// Stand-in for a site server: the real one commands other machines and can't be had here. This plain site holds the
// instances the code stores, per server name, in memory, giving each new one its key; it answers simple WQL selects
// (equality conditions joined by AND) and the methods the console calls: status messages, a software update sync
// request (see SiteServer.Sync.cs), client operations, and a package's update content. Each site carries its own SMS_Identification.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public sealed partial class SiteServer
    {
        private const uint WbemInvalidQuery = 0x80041017;
        private static readonly Dictionary<string, SiteServer> Sites = new Dictionary<string, SiteServer>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex SelectPattern = new Regex(
            @"^\s*select\s+.+?\s+from\s+(?<class>\w+)(\s+(as\s+)?(?<alias>\w+))??(\s+where\s+(?<where>.+?))?(\s+order\s+by\s+.+)?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex ConditionPattern = new Regex(
            @"^\s*(\w+\.)?(?<name>\w+)\s*=\s*(""(?<value>(\\.|[^""\\])*)""|'(?<value>(\\.|[^'\\])*)'|(?<value>[-\w.]+))\s*$", RegexOptions.Singleline);

        private static readonly Regex PathPattern = new Regex(@"^(?<class>\w+)\.(?<key>\w+)=('(?<value>(\\.|[^'\\])*)'|""(?<value>(\\.|[^""\\])*)""|(?<value>[-\w.]+))$");

        /// <summary>The key property of each class whose instances the site numbers (the others carry their own).</summary>
        private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["SMS_AuthorizationList"] = "CI_ID",
            ["SMS_SoftwareUpdate"] = "CI_ID",
            ["SMS_Template"] = "CI_ID",
            ["SMS_UpdatesAssignment"] = "AssignmentID",
            ["SMS_ClientOperation"] = "ID",
            ["SMS_SoftwareUpdatesPackage"] = "PackageID",
            ["SMS_Collection"] = "CollectionID",
            ["SMS_UpdateCategoryInstance"] = "CategoryInstanceID"
        };

        private readonly Dictionary<string, List<IDictionary<string, object>>> _instances =
            new Dictionary<string, List<IDictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

        private uint _lastId = 16777216;

        private SiteServer(string serverName)
        {
            ServerName = serverName;
            // These are fixed values, unlike a real site's: every site here reports site code ST1,
            // version 0.0 and build 0, and the user running the process as its service account.
            Store("SMS_Identification", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["LocaleID"] = (uint)CultureInfo.CurrentCulture.LCID,
                ["ServiceAccountName"] = Environment.UserName,
                ["SMSBuildNumber"] = 0u,
                ["SMSProviderServer"] = serverName,
                ["SMSSiteServer"] = serverName,
                ["SMSVersion"] = "0.0",
                ["ThisSiteCode"] = "ST1",
                ["ThisSiteName"] = serverName
            });
        }

        public string ServerName { get; }

        /// <summary>The site of that server, created on first use.</summary>
        public static SiteServer Get(string serverName)
        {
            lock (Sites)
            {
                if (!Sites.TryGetValue(serverName ?? string.Empty, out var site))
                {
                    site = new SiteServer(serverName ?? string.Empty);
                    Sites.Add(site.ServerName, site);
                }

                return site;
            }
        }

        private string SiteCode => (string)_instances["SMS_Identification"][0]["ThisSiteCode"];

        /// <summary>Keeps the instance (its values, as they change) and gives it its key when it has none.</summary>
        internal void Store(string objectClass, IDictionary<string, object> values)
        {
            lock (_instances)
            {
                if (!_instances.TryGetValue(objectClass, out var list))
                {
                    _instances.Add(objectClass, list = new List<IDictionary<string, object>>());
                }

                if (Keys.TryGetValue(objectClass, out var key) && (!values.TryGetValue(key, out var id) || id == null))
                {
                    _lastId++;
                    values[key] = key == "PackageID" || key == "CollectionID"
                        ? (object)string.Format(CultureInfo.InvariantCulture, "{0}{1:X5}", SiteCode, _lastId & 0xFFFFF)
                        : _lastId;
                }

                list.Add(values);
            }
        }

        internal void Delete(string objectClass, IDictionary<string, object> values)
        {
            lock (_instances)
            {
                if (_instances.TryGetValue(objectClass, out var list))
                {
                    list.Remove(values);
                }
            }
        }

        internal IReadOnlyList<IResultObject> Query(string query)
        {
            var match = SelectPattern.Match(query ?? string.Empty);
            if (!match.Success)
            {
                throw new SmsQueryException("Not a query this site answers: " + query, WbemInvalidQuery);
            }

            var conditions = new List<KeyValuePair<string, string>>();
            if (match.Groups["where"].Success)
            {
                foreach (var part in Regex.Split(match.Groups["where"].Value, @"\s+and\s+", RegexOptions.IgnoreCase))
                {
                    var condition = ConditionPattern.Match(part);
                    if (!condition.Success)
                    {
                        throw new SmsQueryException("Not a condition this site answers: " + part, WbemInvalidQuery);
                    }

                    conditions.Add(new KeyValuePair<string, string>(condition.Groups["name"].Value, Unescape(condition.Groups["value"].Value)));
                }
            }

            lock (_instances)
            {
                // Every stored property comes back whatever the select list names, and any order
                // by clause is passed over. WMI fills only the properties that a select lists.
                return Find(match.Groups["class"].Value, conditions)
                    .Select(values => (IResultObject)new ResultObject(this, match.Groups["class"].Value, values, true))
                    .ToList();
            }
        }

        /// <summary>A WQL string literal's value: a backslash escapes the character after it.</summary>
        private static string Unescape(string value) => Regex.Replace(value, @"\\(.)", "$1", RegexOptions.Singleline);

        /// <summary>A true or false value equals 1 or 0, as in WQL.</summary>
        private static bool Matches(object value, string text) =>
            value is bool flag
                ? text == (flag ? "1" : "0") || string.Equals(text, flag.ToString(), StringComparison.OrdinalIgnoreCase)
                : string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase);

        private List<IDictionary<string, object>> Find(string objectClass, IEnumerable<KeyValuePair<string, string>> conditions)
        {
            lock (_instances)
            {
                // A class with no stored instances gives an empty result here, even a class name
                // the site doesn't define, where WMI would refuse an unknown class with an
                // invalid-class error.
                _instances.TryGetValue(objectClass, out var list);
                return (list ?? new List<IDictionary<string, object>>())
                    .Where(values => conditions.All(c => values.TryGetValue(c.Key, out var v) && Matches(v, c.Value)))
                    .ToList();
            }
        }

        internal IResultObject ExecuteMethod(string objectClass, string methodName, IDictionary<string, object> context, Dictionary<string, object> parameters)
        {
            var path = PathPattern.Match(objectClass);
            if (path.Success)
            {
                var instance = Find(path.Groups["class"].Value, new[] { new KeyValuePair<string, string>(path.Groups["key"].Value, Unescape(path.Groups["value"].Value)) })
                    .FirstOrDefault() ?? throw new SmsException("No instance " + objectClass + ".");
                return ExecuteInstanceMethod(path.Groups["class"].Value, instance, methodName, parameters);
            }

            string severity;
            switch (objectClass + "." + methodName)
            {
                case "SMS_StatusMessage.RaiseInformationalStatusMsg": severity = "Informational"; break;
                case "SMS_StatusMessage.RaiseWarningStatusMsg": severity = "Warning"; break;
                case "SMS_StatusMessage.RaiseErrorStatusMsg": severity = "Error"; break;
                case "SMS_SoftwareUpdate.SyncNow": return SyncNow();
                // The operation is only stored, with its creation time. No client is told of it,
                // where the real site sends the operation on to the target clients.
                case "SMS_ClientOperation.InitiateClientOperation":
                    var operation = new Dictionary<string, object>(parameters, StringComparer.OrdinalIgnoreCase) { ["DateTimeCreated"] = DateTime.UtcNow };
                    Store(objectClass, operation);
                    return Out(0, ("OperationID", operation["ID"]));
                default: throw new SmsException($"The site has no method {objectClass}.{methodName}.");
            }

            var message = new Dictionary<string, object>(parameters, StringComparer.OrdinalIgnoreCase)
            {
                ["Severity"] = severity,
                ["Time"] = DateTime.UtcNow,
                ["Component"] = context.TryGetValue("ApplicationName", out var component) ? component : null,
                ["MachineName"] = context.TryGetValue("MachineName", out var machine) ? machine : null
            };
            Store(objectClass, message);
            return new ResultObject(this, objectClass, message, true);
        }

        /// <summary>A package's update content: AddUpdateContent and RemoveContent keep its SMS_PackageToContent rows.</summary>
        private IResultObject ExecuteInstanceMethod(string objectClass, IDictionary<string, object> instance, string methodName, Dictionary<string, object> parameters)
        {
            if (objectClass != "SMS_SoftwareUpdatesPackage" || (methodName != "AddUpdateContent" && methodName != "RemoveContent"))
            {
                throw new SmsException($"The site has no method {objectClass}.{methodName}.");
            }

            var packageId = instance["PackageID"];
            // Only the SMS_PackageToContent rows change. No other parameter is read and no content
            // file is copied into the package, as the SDK's AddUpdateContent does from the source
            // paths it is given.
            foreach (var contentId in ((System.Collections.IEnumerable)parameters["ContentIDs"]).Cast<object>())
            {
                var conditions = new[]
                {
                    new KeyValuePair<string, string>("PackageID", Convert.ToString(packageId, CultureInfo.InvariantCulture)),
                    new KeyValuePair<string, string>("ContentID", Convert.ToString(contentId, CultureInfo.InvariantCulture))
                };
                foreach (var row in Find("SMS_PackageToContent", conditions))
                {
                    Delete("SMS_PackageToContent", row);
                }

                if (methodName == "AddUpdateContent")
                {
                    Store("SMS_PackageToContent", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["PackageID"] = packageId,
                        ["ContentID"] = Convert.ToUInt32(contentId, CultureInfo.InvariantCulture)
                    });
                }
            }

            return Out(0);
        }

        private IResultObject Out(int returnValue, params (string name, object value)[] values)
        {
            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ReturnValue"] = returnValue };
            foreach (var (name, value) in values)
            {
                result[name] = value;
            }

            return new ResultObject(this, "__PARAMETERS", result, true);
        }
    }
}
