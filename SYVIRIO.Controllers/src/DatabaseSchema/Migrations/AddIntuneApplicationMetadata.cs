/*
 * Moves the Intune identifiers out of ApplicationAccessors into a new IntuneApplicationAccessors
 * table, rekeys ApplicationAccessors on ApplicationId alone and adds an imported-version column.
 * Down reverses these steps.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddIntuneApplicationMetadata : DbMigration
    {
        public override void Up()
        {
            // The old key has to be dropped first, because its IntuneIds column is dropped and its
            // InstanceName column is altered below.
            DropPrimaryKey("dbo.ApplicationAccessors");
            // The new table's key is the pair of ApplicationId and DeploymentTypeId, so one
            // application can have one row per deployment type.
            CreateTable(
                "dbo.IntuneApplicationAccessors",
                c => new
                    {
                        InstanceName = c.String(),
                        ApplicationId = c.Guid(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                        DeploymentTypeId = c.Int(nullable: false),
                        IntuneId = c.String(),
                    })
                .PrimaryKey(t => new { t.ApplicationId, t.DeploymentTypeId });
            
            AddColumn("dbo.ApplicationAccessors", "IntuneImportedVersion", c => c.String(maxLength: 64));
            AlterColumn("dbo.ApplicationAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 64));
            // From here on, each ApplicationId can appear only once in ApplicationAccessors.
            AddPrimaryKey("dbo.ApplicationAccessors", "ApplicationId");
            DropColumn("dbo.ApplicationAccessors", "IntuneIds");
        }
        
        public override void Down()
        {
            // IntuneIds is added back before the key is rebuilt at the end, because that
            // three-column key includes it.
            AddColumn("dbo.ApplicationAccessors", "IntuneIds", c => c.String(nullable: false, maxLength: 128));
            DropPrimaryKey("dbo.ApplicationAccessors");
            AlterColumn("dbo.ApplicationAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 64));
            DropColumn("dbo.ApplicationAccessors", "IntuneImportedVersion");
            DropTable("dbo.IntuneApplicationAccessors");
            AddPrimaryKey("dbo.ApplicationAccessors", new[] { "InstanceName", "ApplicationId", "IntuneIds" });
        }
    }
}
