/*
 * Creates the dbo.ApplicationAccessors table as an Entity Framework migration and drops it again
 * on rollback. Rows are keyed by instance name together with application ID, so one application
 * can have a separate row for each instance.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddApplicationsTable : DbMigration
    {
        public override void Up()
        {
            // The two key columns and the revision, modification time and update flags are
            // required; ContentFolder has no length limit.
            CreateTable(
                "dbo.ApplicationAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 64),
                        ApplicationId = c.Guid(nullable: false),
                        ContentFolder = c.String(),
                        ImportedVersion = c.String(maxLength: 64),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.ApplicationId });
            
        }
        
        public override void Down()
        {
            // Removing the table discards every row stored in it.
            DropTable("dbo.ApplicationAccessors");
        }
    }
}
