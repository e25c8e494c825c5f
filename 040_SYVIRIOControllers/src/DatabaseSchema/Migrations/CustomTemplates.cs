namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CustomTemplates : DbMigration
    {
        public override void Up()
        {
            // InstanceName is capped at 128 characters because it is the primary key, and SQL
            // Server cannot index an unbounded nvarchar(max) column.
            CreateTable(
                "dbo.CustomTemplateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        LastUpdated = c.DateTime(nullable: false),
                        LastUpdatedBy = c.String(),
                        ModelXml = c.String(),
                        TemplateId = c.Guid(nullable: false),
                        TemplateName = c.String(),
                        Conditions = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            // Keyed the same way; CollectionId and TemplateId are plain Guids with no foreign keys
            // declared here.
            CreateTable(
                "dbo.TemplateAssignmentAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        CollectionId = c.Guid(nullable: false),
                        TemplateId = c.Guid(nullable: false),
                        LastUpdated = c.DateTime(nullable: false),
                        LastUpdatedBy = c.String(),
                        TemplateVersion = c.String(),
                        BuildingNumber = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
        }
        
        public override void Down()
        {
            // Neither table references the other, so the drop order does not matter; this simply
            // reverses Up.
            DropTable("dbo.TemplateAssignmentAccessors");
            DropTable("dbo.CustomTemplateAccessors");
        }
    }
}
