/*
 * Adds a nullable NotifiedAt timestamp and a Details text column with no length limit to
 * AlertEventAccessors; Down drops the same two columns in reverse order.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AlertEventsNotifiedAtColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AlertEventAccessors", "NotifiedAt", c => c.DateTime());
            AddColumn("dbo.AlertEventAccessors", "Details", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.AlertEventAccessors", "Details");
            DropColumn("dbo.AlertEventAccessors", "NotifiedAt");
        }
    }
}
