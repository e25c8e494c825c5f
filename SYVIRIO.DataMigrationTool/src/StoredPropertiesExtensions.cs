using System.Collections.Generic;
using System.Management;

namespace SYVIRIO.DataMigrationTool
{
    /// <summary>
    /// Reading the stored properties of a settings class instance by name, as the accessors of the
    /// older builds bind them.
    /// </summary>
    internal static class StoredPropertiesExtensions
    {
        internal static Dictionary<string, object> CreateStoredPropertiesDictionary(this PropertyDataCollection storedProperties)
        {
            return SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
        }

        /// <summary>
        /// The stored value, even when it is null; the default only when the name is absent.
        /// </summary>
        internal static object GetSettingValue(this IReadOnlyDictionary<string, object> storedProperties, string name, object defaultValue = null)
        {
            return storedProperties.TryGetValue(name, out var value) ? value : defaultValue;
        }

        internal static object GetSettingValue(this IDictionary<string, object> storedProperties, string name, object defaultValue = null)
        {
            return storedProperties.TryGetValue(name, out var value) ? value : defaultValue;
        }

        internal static object GetSettingValue(this Dictionary<string, object> storedProperties, string name, object defaultValue = null)
        {
            return storedProperties.TryGetValue(name, out var value) ? value : defaultValue;
        }
    }
}
