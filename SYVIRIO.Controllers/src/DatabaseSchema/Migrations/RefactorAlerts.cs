/*
 * Up makes TriggeredAt nullable in AlertEventAccessors and AlertSubscriptionAccessors, widens the
 * subscription InstanceName column to 256 characters, and drops the Subscriptions and Subscriber
 * columns. Because InstanceName belongs to the subscription primary key on InstanceName and Id,
 * that key is dropped before the column changes and rebuilt afterwards. Down re-adds the dropped
 * columns, which come back empty, and restores the earlier sizes and non-null rules.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RefactorAlerts : DbMigration
    {
        public override void Down()
        {
            AddColumn("dbo.AlertSubscriptionAccessors", "Subscriber", c => c.String(maxLength: 256));
            AddColumn("dbo.AlertsAccessors", "Subscriptions", c => c.String());
            DropPrimaryKey("dbo.AlertSubscriptionAccessors");
            // Making TriggeredAt non-null again needs every stored row to hold a value there.
            AlterColumn("dbo.AlertSubscriptionAccessors", "TriggeredAt", c => c.DateTime(nullable: false));
            AlterColumn("dbo.AlertSubscriptionAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 4));
            AlterColumn("dbo.AlertEventAccessors", "TriggeredAt", c => c.DateTime(nullable: false));
            AddPrimaryKey("dbo.AlertSubscriptionAccessors", new[] { "InstanceName", "Id" });
        }
        
        public override void Up()
        {
            DropPrimaryKey("dbo.AlertSubscriptionAccessors");
            AlterColumn("dbo.AlertEventAccessors", "TriggeredAt", c => c.DateTime());
            AlterColumn("dbo.AlertSubscriptionAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 256));
            AlterColumn("dbo.AlertSubscriptionAccessors", "TriggeredAt", c => c.DateTime());
            AddPrimaryKey("dbo.AlertSubscriptionAccessors", new[] { "InstanceName", "Id" });
            DropColumn("dbo.AlertsAccessors", "Subscriptions");
            DropColumn("dbo.AlertSubscriptionAccessors", "Subscriber");
        }
    }
}
