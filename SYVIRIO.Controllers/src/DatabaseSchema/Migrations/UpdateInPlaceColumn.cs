/*
 * Adds the required boolean UpdateInPlace column to dbo.ApplicationAccessors and removes it on
 * rollback.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateInPlaceColumn : DbMigration
    {
        public override void Up()
        {
            // The column is non-nullable, so every row must carry a value.
            AddColumn("dbo.ApplicationAccessors", "UpdateInPlace", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApplicationAccessors", "UpdateInPlace");
        }
    }
}
