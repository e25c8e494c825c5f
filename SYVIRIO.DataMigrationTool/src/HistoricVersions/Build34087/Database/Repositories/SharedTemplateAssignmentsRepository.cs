/*
 * Stores template assignments as TemplateAssignmentAccessor rows whose Id is the assignment's
 * UpdateId, so removal works by update id rather than template id. Each method that changes data
 * commits before returning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Management;
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    internal sealed class SharedTemplateAssignmentsRepository : RepositoryBase<TemplateAssignmentAccessor>
    {
        public void AddOrUpdateAssignment(TemplateAssignment assignment)
        {
            Argument.NotNull(assignment, nameof(assignment));
            // The accessor takes its Id from UpdateId and stamps fresh metadata, including a new
            // Revision.
            AddOrUpdate(new TemplateAssignmentAccessor(assignment));
            CommitChanges();
        }

        public IReadOnlyList<TemplateAssignmentAccessor> LoadTemplateAssignments()
        {
            return GetAll();
        }

        public void RemoveAssignment(Guid updateId)
        {
            // The id here is an update id, matched against the accessor's Id.
            DeleteWhere(entity => entity.Id.Equals(updateId));
            CommitChanges();
        }

        /// <summary>
        /// Queues one delete per id and commits once at the end, so an empty list queues nothing
        /// but still commits.
        /// </summary>
        public void RemoveAssignments(IList<Guid> updateIds)
        {
            Argument.NotNull(updateIds, nameof(updateIds));
            foreach (var id in updateIds)
            {
                DeleteWhere(entity => entity.Id.Equals(id));
            }

            CommitChanges();
        }
    }
}
