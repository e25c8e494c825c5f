/*
 * Renames the template assignment table to TemplateAssociationAccessors, keeping its data, and
 * Down restores the earlier name.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RenameTemplateAssignments : DbMigration
    {
        public override void Up()
        {
            RenameTable(name: "dbo.TemplateAssignmentAccessors", newName: "TemplateAssociationAccessors");
        }
        
        public override void Down()
        {
            // This is the exact inverse of Up, so both names must be changed together.
            RenameTable(name: "dbo.TemplateAssociationAccessors", newName: "TemplateAssignmentAccessors");
        }
    }
}
