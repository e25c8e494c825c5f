/*
 * Reads every row of one stored table and returns the rows as a read-only list of
 * SharedStorageAccessor, using the repository class that matches the schema version the table was
 * written with. LoadTableAsync matches the table name against accessor type names and hands the
 * work to one loader per table. Each loader chooses a repository from the v1 or v2 namespace by
 * the table version, opens it with the given product version, reads all rows, and disposes it
 * before returning. Unrecognised table names give an empty list, while an unsupported table
 * version throws ArgumentException.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database
{
    #region Refs
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Accessors;
    using Accessors.v1;
    #endregion

    /// <summary>
    /// Stateless dispatcher: no fields are kept, so each call builds and disposes its own
    /// repository, and calls for different tables do not share anything.
    /// </summary>
    internal static class TableLoader
    {
        #region Private Methods
        /// <summary>
        /// Entry point that routes to the loader for one table. The table string must be spelled
        /// exactly like the accessor type name, e.g. "AlertsAccessor" reaches
        /// LoadAlertsAccessorsAsync. The version argument is the table's schema version, not the
        /// product version; it is passed to the loader as tableVersion, which decides v1 or v2 or
        /// throws.
        /// </summary>
        internal static async Task<IReadOnlyList<SharedStorageAccessor>> LoadTableAsync(string table, SupportedVersion supportedVersion, int version, CancellationToken cancellationToken)
        {
            // A C# string switch compares case-sensitively and ordinally, so "alertsaccessor" or a
            // name with extra spaces falls through to default and silently returns no rows instead
            // of failing.
            switch (table)
            {
                // Each case label is taken from nameof, so a renamed accessor type changes the
                // string expected from callers as well.
                case nameof(AlertEventAccessor):
                    return await LoadAlertEventAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(AlertsAccessor):
                    return await LoadAlertsAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(AlertSubscriptionAccessor):
                    return await LoadAlertSubscriptionAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(ApplicationAccessor):
                    return await LoadApplicationAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(ApplicationSettingsAccessor):
                    return await LoadApplicationSettingsAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(IntuneApplicationAccessor):
                    return await LoadIntuneApplicationAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(OperationStateAccessor):
                    return await LoadOperationStateAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(ScheduledTaskAccessor):
                    return await LoadScheduledTaskAccessorsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                // The SmartFilterGroupAccessor name is served by LoadSmartFiltersAsync; the loader
                // names here do not all mirror the accessor names, so look up the case label
                // rather than guessing the method.
                case nameof(SmartFilterGroupAccessor):
                    return await LoadSmartFiltersAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(TemplateAssociationAccessor):
                    return await LoadTemplateAssociations(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(UpdateGroupStateAccessor):
                    return await LoadUpdateGroupStates(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(UpdateTemplateAccessor):
                    return await LoadUpdateTemplates(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                case nameof(UserSettingsAccessor):
                    return await LoadUserSettingsAsync(supportedVersion, version, cancellationToken).ConfigureAwait(false);

                // VersionAccessor rows are never read through this path; it yields an empty array,
                // the same result as an unknown name, whatever version is passed.
                case nameof(VersionAccessor):
                    return new SharedStorageAccessor[0];

                // Unknown table names give an empty array rather than an exception, so a caller
                // cannot tell a missing loader from an empty table by the result alone.
                default:
                    return new SharedStorageAccessor[0];
            }
        }

        /// <summary>
        /// Alert events have two readable schemas, so tableVersion 1 and 2 each get their own
        /// repository type while producing the same base accessor type.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadAlertEventAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            switch (tableVersion)
            {
                case 1:
                    // The using block disposes the repository only after the awaited read and
                    // ToArray have finished, because the return value is fully built before
                    // control leaves the block.
                    using (var repository = new Repositories.v1.AlertEventsRepository(productVersion))
                    {
                        // Cast is lazy, so ToArray is what forces every element to be cast and
                        // copied while the repository is still open. An element that is not a
                        // SharedStorageAccessor makes Cast throw InvalidCastException here.
                        return (await repository.LoadAlertEventsAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                case 2:
                    using (var repository = new Repositories.v2.AlertEventsRepository(productVersion))
                    {
                        return (await repository.LoadAlertEventsAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                default:
                    // Any other value, e.g. 0, 3 or a negative number, ends the load with
                    // ArgumentException whose message carries the rejected version.
                    throw new System.ArgumentException($"Alert Events table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Only schema version 1 of the alerts table can be read; version 2 is rejected just like
        /// any other value.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadAlertsAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.SharedAlertsRepository(productVersion))
                {
                    // Same pattern as the other loaders: await the repository read, cast each row
                    // to the shared base type, materialise to an array before disposal.
                    return (await repository.LoadAlertsAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Alerts table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Alert subscriptions accept only tableVersion 1; every other value reaches the else
        /// branch and throws.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadAlertSubscriptionAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.AlertSubscriptionsRepository(productVersion))
                {
                    return (await repository.LoadAlertSubscriptionsAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Alert Subscriptions table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Applications can be read from schema 1 or 2; both repositories expose LoadAllAsync, so
        /// the two cases differ only in the namespace chosen.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadApplicationAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            switch (tableVersion)
            {
                case 1:
                    using (var repository = new Repositories.v1.ApplicationsRepository(productVersion))
                    {
                        return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                case 2:
                    using (var repository = new Repositories.v2.ApplicationsRepository(productVersion))
                    {
                        return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                // Reached for any tableVersion other than 1 or 2.
                default:
                    throw new System.ArgumentException($"Applications table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Application settings have a single readable schema, version 1.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadApplicationSettingsAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.ApplicationSettingsRepository(productVersion))
                {
                    return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Applications settings table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Intune application rows come from a separate repository type from the plain applications
        /// table and only at schema version 1.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadIntuneApplicationAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.IntuneApplicationRepository(productVersion))
                {
                    return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Intune applications table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Operation states are loaded through LoadOperationStatesAsync at schema version 1; no
        /// other version is accepted.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadOperationStateAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.OperationStateRepository(productVersion))
                {
                    return (await repository.LoadOperationStatesAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Operation states table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Scheduled tasks follow the two-schema pattern: v1 and v2 repositories, with any other
        /// version rejected.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadScheduledTaskAccessorsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            switch (tableVersion)
            {
                case 1:
                    using (var repository = new Repositories.v1.SharedScheduledTasksRepository(productVersion))
                    {
                        return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                case 2:
                    using (var repository = new Repositories.v2.SharedScheduledTasksRepository(productVersion))
                    {
                        return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                default:
                    throw new System.ArgumentException($"Scheduled tasks table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Serves the SmartFilterGroupAccessor case; versions 1 and 2 map to the v1 and v2 smart
        /// filter repositories.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadSmartFiltersAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            switch (tableVersion)
            {
                case 1:
                    using (var repository = new Repositories.v1.SharedSmartFiltersRepository(productVersion))
                    {
                        return (await repository.LoadSmartFiltersAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                case 2:
                    using (var repository = new Repositories.v2.SharedSmartFiltersRepository(productVersion))
                    {
                        return (await repository.LoadSmartFiltersAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                    }

                default:
                    throw new System.ArgumentException($"Smart Filters table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Template associations are read only at version 1, through the repository method
        /// LoadTemplateAssignmentsAsync.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadTemplateAssociations(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.SharedTemplateAssociationsRepository(productVersion))
                {
                    // The rows returned are whatever LoadTemplateAssignmentsAsync yields for this
                    // repository, cast to the shared base type.
                    return (await repository.LoadTemplateAssignmentsAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Template associations table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Update group states support schema version 1 only; the method name has no Async suffix
        /// but it is awaited like the others.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadUpdateGroupStates(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.UpdateGroupStatesRepository(productVersion))
                {
                    return (await repository.LoadUpdateGroupStatesAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Update group states table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// Update templates are loaded at version 1 only, and only through
        /// LoadCustomTemplatesAsync, so the result holds exactly what that method returns.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadUpdateTemplates(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                using (var repository = new Repositories.v1.SharedUpdateTemplatesRepository(productVersion))
                {
                    return (await repository.LoadCustomTemplatesAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                throw new System.ArgumentException($"Templates table cannot be upgraded from version {tableVersion}");
            }
        }

        /// <summary>
        /// User settings are read at schema version 1; any other version throws.
        /// </summary>
        private static async Task<IReadOnlyList<SharedStorageAccessor>> LoadUserSettingsAsync(SupportedVersion productVersion, int tableVersion, CancellationToken cancellationToken)
        {
            if (tableVersion == 1)
            {
                // Unlike the other repositories, this constructor takes an extra first argument,
                // passed here as the fixed string "N/A", so every call reads with the same value
                // alongside productVersion.
                using (var repository = new Repositories.v1.UserSettingsRepository("N/A", productVersion))
                {
                    return (await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false)).Cast<SharedStorageAccessor>().ToArray();
                }
            }
            else
            {
                // The message names the table and the rejected version, matching the wording used
                // by every other loader's failure path.
                throw new System.ArgumentException($"User settings table cannot be upgraded from version {tableVersion}");
            }
        }
        #endregion
    }
}
