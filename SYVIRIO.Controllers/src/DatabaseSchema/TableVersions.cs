/*
 * Holds the current schema version of each accessor table as a constant, and uses reflection to
 * build a lookup from each constant's name to its value. Repositories return these constants from
 * their Version overrides.
 */
namespace SYVIRIO.Controllers.DatabaseSchema
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class TableVersions
    {
        public const int AlertEventAccessor = 2;
        public const int AlertsAccessor = 1;
        public const int AlertSubscriptionAccessor = 1;
        public const int ApplicationAccessor = 2;
        public const int ApplicationSettingsAccessor = 1;
        public const int IntuneApplicationAccessor = 1;
        public const int OperationStateAccessor = 1;
        public const int ScheduledTaskAccessor = 2;
        public const int SmartFilterGroupAccessor = 2;
        public const int TemplateAssociationAccessor = 1;
        public const int UpdateGroupStateAccessor = 1;
        public const int UpdateTemplateAccessor = 1;
        public const int UserSettingsAccessor = 1;
        public const int VersionAccessor = 1;

        /// <summary>
        /// The IsLiteral &amp;&amp; !IsInitOnly filter keeps only const fields, which leaves out
        /// the static readonly Versions field itself. GetValue(null) reads each constant without an
        /// instance. For example, "AlertEventAccessor" maps to 2 and "AlertsAccessor" to 1. A new
        /// constant is picked up automatically under its field name.
        /// </summary>
        private static Dictionary<string, int> BuildLookup()
        {
            FieldInfo[] fieldInfos = typeof(TableVersions).GetFields(
                BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

            return fieldInfos
                .Where(info => info.IsLiteral && !info.IsInitOnly)
                .ToDictionary(info => info.Name, info => (int)info.GetValue(null));
        }

        /// <summary>
        /// Built once during type initialization. Const values need no initialization, so
        /// BuildLookup can already read them at this point.
        /// </summary>
        public static readonly Dictionary<string, int> Versions = BuildLookup();
    }
}
