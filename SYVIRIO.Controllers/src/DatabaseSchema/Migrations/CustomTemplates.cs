/*
 * Creates two tables, each keyed by a string InstanceName of up to 128 characters and carrying Id,
 * LastModifiedAt, LastModifiedByMachine, LastModifiedByUser and Revision columns. Down removes
 * both tables again. Entity Framework runs Up when moving the schema forward past this migration
 * and Down when rolling back past it.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CustomTemplates : DbMigration
    {
        public override void Up()
        {
            // InstanceName is the primary key, so each instance name holds at most one row. Id and
            // Revision are non-null Guids but are not part of the key. CustomTemplateSerialized is
            // nullable and has no length limit.
            CreateTable(
                "dbo.CustomTemplateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        CustomTemplateSerialized = c.String(),
                        Id = c.Guid(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(),
                        LastModifiedByUser = c.String(),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            // Keyed the same way; TemplateId is a plain Guid with no foreign key declared here.
            CreateTable(
                "dbo.TemplateAssignmentAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        TemplateId = c.Guid(nullable: false),
                        Id = c.Guid(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(),
                        LastModifiedByUser = c.String(),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
        }
        
        public override void Down()
        {
            // The tables are dropped in the reverse of the order that Up created them, and any
            // rows in them are lost.
            DropTable("dbo.TemplateAssignmentAccessors");
            DropTable("dbo.CustomTemplateAccessors");
        }
    }
}
