// Stand-in for the site server SDK's connection manager: connects to a server's site (the in-memory SiteServer),
// keeps the connection's named values and context, creates instances, runs queries and methods (of a class, or of an
// instance given by its path, Class.Key='value') there.
using System;
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public abstract class ConnectionManagerBase : IDisposable
    {
        private SiteServer _site;

        public Dictionary<string, object> NamedValueDictionary { get; } = new Dictionary<string, object>();

        public Dictionary<string, object> Context { get; } = new Dictionary<string, object>();

        public QueryProcessorBase QueryProcessor => new QueryProcessorBase(Site);

        private SiteServer Site => _site ?? throw new SmsException("Not connected to a site server.");

        public bool Connect(string serverName)
        {
            _site = SiteServer.Get(serverName);
            NamedValueDictionary["ServerName"] = serverName;
            return true;
        }

        public IResultObject CreateInstance(string objectClass) =>
            new ResultObject(Site, objectClass, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), false);

        /// <summary>An object held inside another, such as a site control item's embedded property.</summary>
        public IResultObject CreateEmbeddedObjectInstance(string objectClass) =>
            new ResultObject(null, objectClass, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), false);

        public IResultObject ExecuteMethod(string objectClass, string methodName, Dictionary<string, object> parameters) =>
            Site.ExecuteMethod(objectClass, methodName, Context, parameters ?? new Dictionary<string, object>());

        public void Dispose()
        {
            _site = null;
        }
    }

    public class QueryProcessorBase
    {
        private readonly SiteServer _site;

        internal QueryProcessorBase(SiteServer site)
        {
            _site = site;
        }

        public IResultObject ExecuteQuery(string query) => new ResultObjectList(_site.Query(query));
    }
}
