/*
 * Up adds an optional Owner text column and a required integer Status column to
 * ApplicationAccessors. Down drops them in reverse order.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AppMgmtAddStatusColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApplicationAccessors", "Owner", c => c.String());
            // Status cannot be null, so every existing row must get a value when the column is
            // added.
            AddColumn("dbo.ApplicationAccessors", "Status", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApplicationAccessors", "Status");
            DropColumn("dbo.ApplicationAccessors", "Owner");
        }
    }
}
