/*
 * Widens the primary key of SmartFilterGroupAccessors from InstanceName alone to InstanceName plus
 * a new integer UsageType, and Down narrows it back.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class SmartFilterUsageType : DbMigration
    {
        public override void Up()
        {
            DropPrimaryKey("dbo.SmartFilterGroupAccessors");
            AddColumn("dbo.SmartFilterGroupAccessors", "UsageType", c => c.Int(nullable: false));
            // With this composite key, one instance name can have several rows, one for each
            // UsageType.
            AddPrimaryKey("dbo.SmartFilterGroupAccessors", new[] { "InstanceName", "UsageType" });
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.SmartFilterGroupAccessors");
            DropColumn("dbo.SmartFilterGroupAccessors", "UsageType");
            // Restoring the single-column key fails if any instance name has rows for more than
            // one UsageType, because dropping the column leaves duplicate keys.
            AddPrimaryKey("dbo.SmartFilterGroupAccessors", "InstanceName");
        }
    }
}
