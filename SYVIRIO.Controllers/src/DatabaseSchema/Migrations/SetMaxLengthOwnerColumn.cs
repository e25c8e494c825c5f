/*
 * Up limits the Owner column of ApplicationAccessors to 256 characters. Down makes it an unbounded
 * string again.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SetMaxLengthOwnerColumn : DbMigration
    {
        public override void Up()
        {
            // This assumes that no stored Owner value is longer than 256 characters.
            AlterColumn("dbo.ApplicationAccessors", "Owner", c => c.String(maxLength: 256));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApplicationAccessors", "Owner", c => c.String());
        }
    }
}
