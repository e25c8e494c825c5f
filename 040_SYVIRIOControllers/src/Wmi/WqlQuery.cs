using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A WQL connection to the site server, running queries and methods there.
    /// </summary>
    public sealed class WqlQuery : IDisposable
    {
        public WqlQuery(string serverName)
        {
            Connection = new WqlConnectionManager();
            Connection.Connect(serverName);
        }

        public WqlConnectionManager Connection { get; }

        public IReadOnlyList<WqlQueryResult> RunQuery(string query)
        {
            using (IResultObject results = Connection.QueryProcessor.ExecuteQuery(query))
            {
                return results.Select(result => new WqlQueryResult(result)).ToList();
            }
        }

        public void ExecuteMethod(string className, string methodName, Dictionary<string, object> values)
        {
            Connection.ExecuteMethod(className, methodName, values).Dispose();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
