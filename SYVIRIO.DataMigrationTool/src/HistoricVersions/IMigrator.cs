/*
 * Contract for a migrator: load data asynchronously with user names and database settings,
 * transform it for a user, and save into a DbContext. It also finds scheduled tasks to delete or
 * reschedule and performs each deletion or schedule.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Scheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions
{
	interface IMigrator
	{
		IReadOnlyList<string> FindTasksToDelete();

		IReadOnlyList<(ScheduledTask scheduledTask, string name)> FindTasksToSchedule();

		Task LoadAsync(string upnUsername, string samUsername, DatabaseConnectionSettings connectionSettings, CancellationToken cancellationToken);

		void PerformTaskDelete(string taskName);

		void PerformTaskSchedule(ScheduledTask scheduledTask, Credential credential, string arguments);

		void Save(bool asIndependentTransaction, DbContext dbContext);

		void Transform(string username);
    }
}
