/*
 * Widens the InstanceName key column of ScheduledTaskAccessors from 32 to 64 characters, and Down
 * narrows it back. Each direction drops the primary key first because a key column cannot be
 * altered, then restores the key on InstanceName.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TaskNameSize : DbMigration
    {
        public override void Up()
        {
            DropPrimaryKey("dbo.ScheduledTaskAccessors");
            AlterColumn("dbo.ScheduledTaskAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 64));
            AddPrimaryKey("dbo.ScheduledTaskAccessors", "InstanceName");
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.ScheduledTaskAccessors");
            // Narrowing back to 32 needs every stored name to fit.
            AlterColumn("dbo.ScheduledTaskAccessors", "InstanceName", c => c.String(nullable: false, maxLength: 32));
            AddPrimaryKey("dbo.ScheduledTaskAccessors", "InstanceName");
        }
    }
}
