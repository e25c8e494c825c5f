/*
 * Adds a nullable string column named Subscriptions with no length limit to AlertsAccessors, and
 * Down removes it along with any values stored in it.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SubscriptionsColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AlertsAccessors", "Subscriptions", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.AlertsAccessors", "Subscriptions");
        }
    }
}
