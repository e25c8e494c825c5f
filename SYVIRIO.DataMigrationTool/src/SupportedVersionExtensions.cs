using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.HistoricVersions;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34047;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool
{
    /// <summary>
    /// What each detected version means for the migration: its display name, whether it is too old
    /// to migrate, whether it kept its settings in a database, and which migrator reads it.
    /// </summary>
    internal static class SupportedVersionExtensions
    {
        /// <summary>
        /// The display name; a version with none (no earlier install, the next version) reads as unknown.
        /// </summary>
        internal static string Localized(this SupportedVersion version)
        {
            return Resources.ResourceManager.GetString(version.ToString(), Resources.Culture) ?? Resources.Unknown;
        }

        /// <summary>
        /// 2.4 before Update 2 (before build 29206) is too old to migrate.
        /// </summary>
        internal static bool IsAncient(this SupportedVersion version)
        {
            return version == SupportedVersion.Version24Update0 || version == SupportedVersion.Version24Update1;
        }

        /// <summary>
        /// From 2019.2 (build 34087) on, the settings are in the shared database.
        /// </summary>
        internal static bool IsDatabaseVersion(this SupportedVersion version)
        {
            return version >= SupportedVersion.Version20192;
        }

        /// <summary>
        /// The migrator that reads the version's data: the settings files and site settings of 2.4
        /// Update 2 and 2019.1 (build 34047), the database of 2019.2 (build 34087) or of 2020.1 and
        /// later (build 34219). None when there is nothing to migrate.
        /// </summary>
        internal static IMigrator MigratorFromVersion(this SupportedVersion version, bool firstRun, ISccmConnection sccmConnection)
        {
            switch (version)
            {
                case SupportedVersion.Version24Update2:
                case SupportedVersion.Version20191:
                    return new Migrator34047(firstRun, sccmConnection);
                case SupportedVersion.Version20192:
                    return new Migrator34087(firstRun, sccmConnection);
                case SupportedVersion.Version20201:
                case SupportedVersion.VersionNext:
                    return new Migrator34219(firstRun, sccmConnection, version);
                default:
                    return null;
            }
        }
    }
}
