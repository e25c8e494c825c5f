/*
 * Shrinks the string columns of five accessor tables to fixed maximum lengths and can undo that
 * change. Up and Down each run in three phases: drop each table's primary key, alter the columns,
 * then recreate the same keys. Both methods key four tables on InstanceName and
 * SmartFilterGroupAccessors on InstanceName plus UsageType, so only column widths change. Down
 * undoes Up: audit columns go back to unbounded strings and every InstanceName goes back to 128
 * characters.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddMaximumDataLengths : DbMigration
    {
        /// <summary>
        /// Drops the keys in the reverse table order of Up, then restores the wider column
        /// definitions.
        /// </summary>
        public override void Down()
        {
            // SQL Server will not alter a column that is part of a primary key, so each key is
            // dropped before its InstanceName column is changed.
            DropPrimaryKey("dbo.TemplateAssociationAccessors");
            DropPrimaryKey("dbo.SmartFilterGroupAccessors");
            DropPrimaryKey("dbo.ScheduledTaskAccessors");
            DropPrimaryKey("dbo.UpdateTemplateAccessors");
            DropPrimaryKey("dbo.AlertsAccessors");
            // String() with no maxLength maps to nvarchar(max) on SQL Server, so these audit
            // columns become unbounded again.
            AlterColumn("dbo.TemplateAssociationAccessors", "LastModifiedByUser", c => c.String());
            AlterColumn("dbo.TemplateAssociationAccessors", "LastModifiedByMachine", c => c.String());
            AlterColumn("dbo.TemplateAssociationAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 128));
            AlterColumn("dbo.SmartFilterGroupAccessors", "LastModifiedByUser", c => c.String());
            AlterColumn("dbo.SmartFilterGroupAccessors", "LastModifiedByMachine", c => c.String());
            // This narrows SmartFilterGroupAccessors.InstanceName from 256 back to 128, so Down
            // fails if any stored value is longer than 128 characters.
            AlterColumn("dbo.SmartFilterGroupAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 128));
            AlterColumn("dbo.ScheduledTaskAccessors", "LastModifiedByUser", c => c.String());
            AlterColumn("dbo.ScheduledTaskAccessors", "LastModifiedByMachine", c => c.String());
            AlterColumn("dbo.ScheduledTaskAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 128));
            AlterColumn("dbo.UpdateTemplateAccessors", "LastModifiedByUser", c => c.String());
            AlterColumn("dbo.UpdateTemplateAccessors", "LastModifiedByMachine", c => c.String());
            AlterColumn("dbo.UpdateTemplateAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 128));
            AlterColumn("dbo.AlertsAccessors", "LastModifiedByUser", c => c.String());
            AlterColumn("dbo.AlertsAccessors", "LastModifiedByMachine", c => c.String());
            AlterColumn("dbo.AlertsAccessors", "TriggeredByUser", c => c.String());
            AlterColumn("dbo.AlertsAccessors", "TriggeredByMachine", c => c.String());
            AlterColumn("dbo.AlertsAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 128));
            // Keys are recreated only after every column has its final type. The
            // SmartFilterGroupAccessors key is composite, on InstanceName and UsageType.
            AddPrimaryKey("dbo.TemplateAssociationAccessors", "InstanceName");
            AddPrimaryKey("dbo.SmartFilterGroupAccessors", new[] { "InstanceName", "UsageType" });
            AddPrimaryKey("dbo.ScheduledTaskAccessors", "InstanceName");
            AddPrimaryKey("dbo.UpdateTemplateAccessors", "InstanceName");
            AddPrimaryKey("dbo.AlertsAccessors", "InstanceName");
        }
        
        /// <summary>
        /// Applies the bounded lengths. The row data must already fit these widths.
        /// </summary>
        public override void Up()
        {
            // Drops the keys first, for the same reason as in Down, because each InstanceName
            // column is in its table's key.
            DropPrimaryKey("dbo.AlertsAccessors");
            DropPrimaryKey("dbo.UpdateTemplateAccessors");
            DropPrimaryKey("dbo.ScheduledTaskAccessors");
            DropPrimaryKey("dbo.SmartFilterGroupAccessors");
            DropPrimaryKey("dbo.TemplateAssociationAccessors");
            // InstanceName widths differ by table: 64 here, 36 for the two template tables, 32 for
            // scheduled tasks and 256 for smart filter groups. For example, a 40-character
            // scheduled task name makes its ALTER fail.
            AlterColumn("dbo.AlertsAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 64));
            // Every machine and user audit column is capped at 256 characters.
            AlterColumn("dbo.AlertsAccessors", "TriggeredByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.AlertsAccessors", "TriggeredByUser", c => c.String(maxLength: 256));
            AlterColumn("dbo.AlertsAccessors", "LastModifiedByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.AlertsAccessors", "LastModifiedByUser", c => c.String(maxLength: 256));
            AlterColumn("dbo.UpdateTemplateAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.UpdateTemplateAccessors", "LastModifiedByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.UpdateTemplateAccessors", "LastModifiedByUser", c => c.String(maxLength: 256));
            AlterColumn("dbo.ScheduledTaskAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 32));
            AlterColumn("dbo.ScheduledTaskAccessors", "LastModifiedByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.ScheduledTaskAccessors", "LastModifiedByUser", c => c.String(maxLength: 256));
            AlterColumn("dbo.SmartFilterGroupAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 256));
            AlterColumn("dbo.SmartFilterGroupAccessors", "LastModifiedByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.SmartFilterGroupAccessors", "LastModifiedByUser", c => c.String(maxLength: 256));
            AlterColumn("dbo.TemplateAssociationAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.TemplateAssociationAccessors", "LastModifiedByMachine", c => c.String(maxLength: 256));
            AlterColumn("dbo.TemplateAssociationAccessors", "LastModifiedByUser", c => c.String(maxLength: 256));
            // Recreates the keys on the same columns that were dropped, so uniqueness rules are
            // unchanged.
            AddPrimaryKey("dbo.AlertsAccessors", "InstanceName");
            AddPrimaryKey("dbo.UpdateTemplateAccessors", "InstanceName");
            AddPrimaryKey("dbo.ScheduledTaskAccessors", "InstanceName");
            AddPrimaryKey("dbo.SmartFilterGroupAccessors", new[] { "InstanceName", "UsageType" });
            AddPrimaryKey("dbo.TemplateAssociationAccessors", "InstanceName");
        }
    }
}
