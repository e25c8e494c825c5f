using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Resources;

namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class ApplicationSettings : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApplicationSettings));

        public override void Down()
        {
            DropTable("dbo.PatchSettingsAccessors");
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.PatchSettingsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 64),
                        Value = c.String(maxLength: 256),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "202001131502457_ApplicationSettings"; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
