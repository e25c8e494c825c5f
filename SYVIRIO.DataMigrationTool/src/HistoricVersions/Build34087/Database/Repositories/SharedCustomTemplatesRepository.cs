/*
 * Stores custom update templates as CustomTemplateAccessor rows keyed by template id. Every write
 * or delete commits immediately, and loading returns all rows.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Management;
	using MELRERO.Core;
	using SYVIRIO.Controllers.DatabaseSchema;
	using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates;
	internal sealed class SharedCustomTemplatesRepository : RepositoryBase<CustomTemplateAccessor>
	{
		public void AddOrUpdateCustomTemplate(SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate template)
		{
			Argument.NotNull(template, nameof(template));
			// The new accessor serializes the template and stamps fresh metadata, including a new
			// Revision.
			AddOrUpdate(new CustomTemplateAccessor(template));
			CommitChanges();
		}

		public void DeleteTemplate(Guid templateId)
		{
			DeleteWhere(entity => entity.Id.Equals(templateId));
			CommitChanges();
		}

		public IReadOnlyList<CustomTemplateAccessor> LoadCustomTemplates()
		{
			return GetAll();
		}
	}
}
