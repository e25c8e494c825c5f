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
            return QueryObjects(query).Select(result => new WqlQueryResult(result)).ToList();
        }

        /// <summary>
        /// The instances a query returns, to be changed and put back, or deleted.
        /// </summary>
        public IReadOnlyList<IResultObject> QueryObjects(string query)
        {
            using (IResultObject results = Connection.QueryProcessor.ExecuteQuery(query))
            {
                return results.ToList();
            }
        }

        /// <summary>
        /// Runs a method of a class, or of an instance given by its path (Class.Key='value'), and returns its out
        /// parameters.
        /// </summary>
        public WqlQueryResult ExecuteMethod(string className, string methodName, Dictionary<string, object> values)
        {
            return new WqlQueryResult(Connection.ExecuteMethod(className, methodName, values));
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
