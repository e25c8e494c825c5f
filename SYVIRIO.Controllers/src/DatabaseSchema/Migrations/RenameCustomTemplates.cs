/*
 * Renames the custom template table to UpdateTemplateAccessors, keeping its rows and columns, and
 * Down restores the old name.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RenameCustomTemplates : DbMigration
    {
        public override void Up()
        {
            RenameTable(name: "dbo.CustomTemplateAccessors", newName: "UpdateTemplateAccessors");
        }
        
        public override void Down()
        {
            // This is the exact inverse of Up, so the two names must be kept in step.
            RenameTable(name: "dbo.UpdateTemplateAccessors", newName: "CustomTemplateAccessors");
        }
    }
}
