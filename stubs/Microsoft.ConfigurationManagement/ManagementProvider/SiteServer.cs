// Stand-in for a site server: the real one commands other machines and can't be had here. This plain site holds the
// instances the code stores, per server name, in memory; it answers simple WQL selects (equality conditions joined
// by AND) and the status message methods. Each site carries its own SMS_Identification.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public sealed class SiteServer
    {
        private const uint WbemInvalidQuery = 0x80041017;
        private static readonly Dictionary<string, SiteServer> Sites = new Dictionary<string, SiteServer>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex SelectPattern = new Regex(
            @"^\s*select\s+.+?\s+from\s+(?<class>\w+)(\s+(as\s+)?(?<alias>\w+))??(\s+where\s+(?<where>.+?))?(\s+order\s+by\s+.+)?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex ConditionPattern = new Regex(
            @"^\s*(\w+\.)?(?<name>\w+)\s*=\s*(""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[-\w.]+))\s*$", RegexOptions.Singleline);

        private readonly Dictionary<string, List<Dictionary<string, object>>> _instances =
            new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

        private SiteServer(string serverName)
        {
            ServerName = serverName;
            Store("SMS_Identification", new Dictionary<string, object>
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

        internal void Store(string objectClass, IDictionary<string, object> values)
        {
            lock (_instances)
            {
                if (!_instances.TryGetValue(objectClass, out var list))
                {
                    _instances.Add(objectClass, list = new List<Dictionary<string, object>>());
                }

                list.Add(new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase));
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

                    conditions.Add(new KeyValuePair<string, string>(condition.Groups["name"].Value, condition.Groups["value"].Value));
                }
            }

            lock (_instances)
            {
                _instances.TryGetValue(match.Groups["class"].Value, out var list);
                return (list ?? new List<Dictionary<string, object>>())
                    .Where(values => conditions.All(c => values.TryGetValue(c.Key, out var v)
                        && string.Equals(Convert.ToString(v, CultureInfo.InvariantCulture), c.Value, StringComparison.OrdinalIgnoreCase)))
                    .Select(values => (IResultObject)new ResultObject(this, match.Groups["class"].Value, values, true))
                    .ToList();
            }
        }

        internal IResultObject ExecuteMethod(string objectClass, string methodName, IDictionary<string, object> context, Dictionary<string, object> parameters)
        {
            string severity;
            switch (objectClass + "." + methodName)
            {
                case "SMS_StatusMessage.RaiseInformationalStatusMsg": severity = "Informational"; break;
                case "SMS_StatusMessage.RaiseWarningStatusMsg": severity = "Warning"; break;
                case "SMS_StatusMessage.RaiseErrorStatusMsg": severity = "Error"; break;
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
    }
}
