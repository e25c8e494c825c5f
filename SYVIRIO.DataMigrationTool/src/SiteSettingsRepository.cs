/*
 * Reads product settings that are stored as WMI classes in a child namespace beneath the SCCM
 * site's SMS provider namespace, and binds their instances to accessors. On first use,
 * CreateSmsNamespace looks up the provider namespace paths for the site code. It picks the one
 * that already holds the child namespace, or the first path, puts the namespace instance there and
 * caches the full path. Every lookup first checks that a class with the accessor's name is defined
 * and has instances, and otherwise returns a default or empty result. Each WMI object is disposed
 * after its properties are bound.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using MELRERO.Core;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.DataMigrationTool
{
    internal sealed class SiteSettingsRepository
    {
        internal const string NamespaceName = "ST_Quamenia";
        /// <summary>
        /// {0} is the site code, escaped for a WQL string literal in GetSmsProviderNamespacePaths.
        /// </summary>
        private const string _smsProviderPathsQuery = "SELECT NamespacePath FROM SMS_ProviderLocation WHERE SiteCode = '{0}'";

        private readonly ISccmConnection _sccmConnection;
        /// <summary>
        /// The provider namespace path chosen in CreateSmsNamespace.
        /// </summary>
        private string _namespaceQualifier;
        /// <summary>
        /// Full path of the child namespace; it stays empty until CreateSmsNamespace completes,
        /// which is what triggers the lazy setup.
        /// </summary>
        private string _smsSiteNamespace;

        internal SiteSettingsRepository(ISccmConnection sccmConnection)
        {
            _sccmConnection = Argument.NotNull(sccmConnection, nameof(sccmConnection));
        }

        /// <summary>
        /// Binds the first instance of the class named by accessor.Name; when the class is missing
        /// or has no instances, the accessor is left unchanged.
        /// </summary>
        public void Load(ISharedStorageAccessor accessor)
        {
            Argument.NotNull(accessor, nameof(accessor));

			EnumerateInstances(accessor.Name, managmentCollection => BindSingleton(managmentCollection, accessor));
        }

        /// <summary>
        /// First cannot fail here, because EnumerateInstances has already checked that the class
        /// has instances.
        /// </summary>
        private static ISharedStorageAccessor BindSingleton(ManagementObjectCollection managmentCollection, ISharedStorageAccessor accessor)
        {
			using (var smsClassObject = managmentCollection.Cast<ManagementObject>().First())
			{
				accessor.BindProperties(smsClassObject.Properties);
			}
			return accessor;
		}

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two properties share a name.
        /// </summary>
        internal static Dictionary<string, object> CreateStoredPropertiesDictionary(PropertyDataCollection storedProperties)
        {
            var result = new Dictionary<string, object>();
            foreach (PropertyData property in storedProperties)
            {
                result.Add(property.Name, property.Value);
            }
            return result;
        }

        /// <summary>
        /// ToDictionary throws if two tuples share the same Item1.
        /// </summary>
        internal static Dictionary<string, object> CreateStoredPropertiesDictionary(IEnumerable<Tuple<string, object>> storedProperties)
        {
            return storedProperties.ToDictionary(property => property.Item1, property => property.Item2);
        }

        /// <summary>
        /// Uses the same lazy namespace setup as EnumerateInstances. GetPropertyValue throws
        /// ManagementException for an unknown property, and that exception is turned into false.
        /// </summary>
        internal bool DoesPropertyExistInSettings(string property)
        {
            if (string.IsNullOrEmpty(_smsSiteNamespace))
            {
                CreateSmsNamespace();
            }

            if (!SmsClassDefinitionExists("SiteSettings") || !SmsClassInstanceExists("SiteSettings"))
            {
                return false;
            }

            using (var mgmt = new ManagementClass(_smsSiteNamespace, "SiteSettings", null))
            {
                try
                {
                    mgmt.GetPropertyValue(property);
                    return true;
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A throwaway accessor supplies the WMI class name; a null result from a missing class
        /// becomes an empty array.
        /// </summary>
        internal IReadOnlyList<TAccessor> FindAll<TAccessor>() where TAccessor : ISharedStorageAccessor, new()
        {
            var accessor = new TAccessor();

            var instances = EnumerateInstances<IReadOnlyList<TAccessor>>(accessor.Name, BindToAccessors<TAccessor>);
            return instances ?? Array.Empty<TAccessor>();
        }

        /// <summary>
        /// The list is sized from Count, and each instance is disposed once its properties are
        /// copied into a new accessor.
        /// </summary>
        private static IReadOnlyList<TAccessor> BindToAccessors<TAccessor>(ManagementObjectCollection smsClassInstances) where TAccessor : ISharedStorageAccessor, new()
        {
            var result = new List<TAccessor>(smsClassInstances.Count);
            foreach (var smsClassInstance in smsClassInstances.Cast<ManagementObject>())
            {
                using (smsClassInstance)
                {
                    var accessor = new TAccessor();
                    accessor.BindProperties(smsClassInstance.Properties);
                    result.Add(accessor);
                }
            }

            return result;
        }

        /// <summary>
        /// With no provider paths and no existing child namespace, the [0] index throws.
        /// </summary>
        private void CreateSmsNamespace()
        {
            var smsProviderPaths = GetSmsProviderNamespacePaths();
            var productNamespacePath = GetProductNamespacePath(smsProviderPaths);
            _namespaceQualifier = productNamespacePath ?? smsProviderPaths[0];

            using (var mgmt = new ManagementClass(_namespaceQualifier, "__Namespace", null))
            {
                // Create the namespace instance and populate needed fields.
                using (var newNamespace = mgmt.CreateInstance())
                {
                    // When no instance is created, _smsSiteNamespace stays empty, so the next
                    // lookup runs this setup again.
                    if (newNamespace == null)
                    {
                        return;
                    }

                    newNamespace.Properties["Name"].Value = NamespaceName;
                    newNamespace.Put();
                }
            }

            // Example: "\\srv\root\sms\site_ABC" becomes "\\srv\root\sms\site_ABC\ST_Quamenia".
            _smsSiteNamespace = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", _namespaceQualifier, NamespaceName);
        }

        /// <summary>
        /// Returns default(TResult), which is null for the list results, when the class is
        /// undefined or has no instances. The collection is disposed after transform returns, so
        /// transform must copy out what it needs.
        /// </summary>
        private TResult EnumerateInstances<TResult>(string smsClassName, Func<ManagementObjectCollection, TResult> transform)
        {
            if (string.IsNullOrEmpty(_smsSiteNamespace))
            {
                CreateSmsNamespace();
            }

            if (!SmsClassDefinitionExists(smsClassName) || !SmsClassInstanceExists(smsClassName))
            {
                return default(TResult);
            }

            using (var mgmt = new ManagementClass(_smsSiteNamespace, smsClassName, null))
            using (var smsClassInstances = mgmt.GetInstances())
            {
                return transform(smsClassInstances);
            }
        }

        /// <summary>
        /// Returns the first path that has a __Namespace instance named exactly NamespaceName
        /// (ordinal, case-sensitive), or null if none does.
        /// </summary>
        private static string GetProductNamespacePath(IEnumerable<string> namespacePaths)
        {
            foreach (var namespacePath in namespacePaths)
            {
                var sccmNamespace = new ManagementScope(namespacePath);
                using (var mgmt = new ManagementClass(sccmNamespace, new ManagementPath("__Namespace"), null))
                {
                    using (var managementObjects = mgmt.GetInstances())
                    {
                        foreach (ManagementObject managementObject in managementObjects)
                        {
                            using (managementObject)
                            {
                                if (string.Equals(managementObject["Name"].ToString(), NamespaceName, StringComparison.Ordinal))
                                {
                                    return namespacePath;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        private IReadOnlyList<string> GetSmsProviderNamespacePaths()
        {
            var managementScope = string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\SMS", _sccmConnection.ServerName);
            // Backslashes are doubled first, then quotes are escaped, so a site code such as A'B
            // becomes A\'B inside the WQL literal. A null site code formats as an empty string.
            var siteCode = _sccmConnection.SiteCode?.Replace(@"\", @"\\").Replace("'", @"\'");
            var query = string.Format(CultureInfo.InvariantCulture, _smsProviderPathsQuery, siteCode);
            var result = new List<string>();

            using (var objectSearcher = new ManagementObjectSearcher(managementScope, query))
            {
                var managementObjects = objectSearcher.Get();
                foreach (var managementObject in managementObjects)
                {
                    using (managementObject)
                    {
                        result.Add(managementObject["NamespacePath"].ToString());
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Only the direct subclasses of the namespace are listed (EnumerateDeep is false), and
        /// __Class is matched by ordinal comparison.
        /// </summary>
        private bool SmsClassDefinitionExists(string smsClassName)
        {
            Argument.NotNull(smsClassName, nameof(smsClassName));

            using (var siteSettingsClass = new ManagementClass(new ManagementPath(_smsSiteNamespace)))
            {
				var options = new EnumerationOptions { EnumerateDeep = false };
				return siteSettingsClass.GetSubclasses(options).Cast<ManagementBaseObject>()
                    .Any(smsObject => smsClassName.Equals(Convert.ToString(smsObject["__Class"], CultureInfo.InvariantCulture), StringComparison.Ordinal));
			}
        }

        private bool SmsClassInstanceExists(string smsClassName)
        {
            // The class name is joined into WQL unquoted; callers pass accessor names or
            // "SiteSettings".
            using (var objectSearcher = new ManagementObjectSearcher(_smsSiteNamespace, "SELECT * FROM " + smsClassName))
            using (var managementObjects = objectSearcher.Get())
            {
                return managementObjects.Count != 0;
            }
        }
    }
}
