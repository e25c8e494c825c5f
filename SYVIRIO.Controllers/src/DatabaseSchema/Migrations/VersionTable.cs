using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class VersionTable : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(VersionTable));
        
        string IMigrationMetadata.Id
        {
            get { return "202001091514594_VersionTable"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Down()
        {
            DropTable("dbo.VersionAccessors");
        }

        public override void Up()
        {
            CreateTable(
                "dbo.VersionAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 32),
                        Version = c.Int(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
        }
    }
}
