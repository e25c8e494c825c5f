/*
 * Up replaces the InstanceName key of UpdateGroupStateAccessors with a key on InstanceName plus a
 * new non-null SoftwareUpdateGroup number, so one instance can have one row per group. Down
 * removes the column and returns to the single-column key.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateGroupId : DbMigration
    {
        public override void Down()
        {
            DropPrimaryKey("dbo.UpdateGroupStateAccessors");
            DropColumn("dbo.UpdateGroupStateAccessors", "SoftwareUpdateGroup");
            // Keying on InstanceName alone again needs each InstanceName to appear in only one
            // row.
            AddPrimaryKey("dbo.UpdateGroupStateAccessors", "InstanceName");
        }
        
        public override void Up()
        {
            DropPrimaryKey("dbo.UpdateGroupStateAccessors");
            AddColumn("dbo.UpdateGroupStateAccessors", "SoftwareUpdateGroup", c => c.Long(nullable: false));
            AddPrimaryKey("dbo.UpdateGroupStateAccessors", new[] { "InstanceName", "SoftwareUpdateGroup" });
        }
    }
}
