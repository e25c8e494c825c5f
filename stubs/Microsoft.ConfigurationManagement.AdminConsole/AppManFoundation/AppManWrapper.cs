// Stand-in for the management console's application-management foundation (AppManFoundation): wraps an application
// of the model with the site instance (SMS_Application) that stores it. The site is the in-memory stand-in: each save
// stores a new instance, which the site numbers with the next CI_ID.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation
{
    public sealed class AppManWrapper : IDisposable
    {
        private AppManWrapper(ConnectionManagerBase connectionManager)
        {
            ConnectionManager = connectionManager;
        }

        public ConnectionManagerBase ConnectionManager { get; private set; }

        public Application InnerAppManObject { get; set; }

        public AppManResultObject InnerResultObject { get; internal set; }

        public static AppManWrapper Create(ConnectionManagerBase connectionManager, ApplicationFactory factory) =>
            new AppManWrapper(connectionManager ?? throw new ArgumentNullException(nameof(connectionManager)));

        public void Dispose()
        {
            ConnectionManager = null;
            InnerResultObject = null;
        }
    }

    public sealed class ApplicationFactory
    {
        /// <summary>Makes the site instance that will store the wrapper's application.</summary>
        public void PrepareResultObject(AppManWrapper wrapper)
        {
            if (wrapper?.InnerAppManObject == null || wrapper.ConnectionManager == null)
            {
                throw new SmsException("No application to prepare.");
            }

            wrapper.InnerResultObject = new AppManResultObject(wrapper.ConnectionManager, wrapper.InnerAppManObject);
        }
    }

    /// <summary>An SMS_Application instance: Put stores the application on the site, Get reads its properties back.</summary>
    public sealed class AppManResultObject
    {
        private const string ApplicationClass = "SMS_Application";
        private readonly ConnectionManagerBase _connection;
        private readonly Application _application;
        private readonly string _uniqueId;

        internal AppManResultObject(ConnectionManagerBase connection, Application application)
        {
            _connection = connection;
            _application = application;
            _uniqueId = string.Format(CultureInfo.InvariantCulture, "{0}/Application_{1:D}", NamedObject.DefaultScope, Guid.NewGuid());
        }

        /// <summary>The instance's properties as text, after Get.</summary>
        public Dictionary<string, string> PropertyList { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Put()
        {
            // This stub picks CI_ID itself: one above the largest CI_ID already on the site, or
            // 16777217 when none is stored. The real SMS Provider assigns CI_ID when it saves a
            // new SMS_Application.
            var next = _connection.QueryProcessor.ExecuteQuery("select * from " + ApplicationClass)
                .Select(item => item["CI_ID"].IntegerValue).DefaultIfEmpty(16777216).Max() + 1;
            var instance = _connection.CreateInstance(ApplicationClass);
            instance["CI_ID"].IntegerValue = next;
            instance["CI_UniqueID"].StringValue = _uniqueId;
            instance["LocalizedDisplayName"].StringValue = _application.Title;
            instance["SoftwareVersion"].StringValue = _application.SoftwareVersion;
            instance["Manufacturer"].StringValue = _application.Publisher;
            instance["NumberOfDeploymentTypes"].IntegerValue = _application.DeploymentTypes.Count;
            instance["IsExpired"].BooleanValue = false;
            instance["SDMPackage"].ObjectValue = _application;
            instance.Put();
        }

        public void Get()
        {
            var instance = _connection.QueryProcessor.ExecuteQuery($"select * from {ApplicationClass} where CI_UniqueID = '{_uniqueId}'").FirstOrDefault()
                ?? throw new SmsQueryException("The application is not on the site.", 0x80041002);
            foreach (var name in new[] { "CI_ID", "CI_UniqueID", "LocalizedDisplayName", "SoftwareVersion", "Manufacturer", "NumberOfDeploymentTypes", "IsExpired" })
            {
                PropertyList[name] = Convert.ToString(instance[name].ObjectValue, CultureInfo.InvariantCulture);
            }
        }
    }
}
