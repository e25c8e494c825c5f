namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.0")]
    public sealed class AddIntuneId : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIntuneId));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "202007221454057_AddIntuneId"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.ApplicationAccessors");
            DropColumn("dbo.ApplicationAccessors", "IntuneIds");
            AddPrimaryKey("dbo.ApplicationAccessors", new[] { "InstanceName", "ApplicationId" });
        }
        
        public override void Up()
        {
            DropPrimaryKey("dbo.ApplicationAccessors");
            AddColumn("dbo.ApplicationAccessors", "IntuneIds", c => c.String(nullable: false, maxLength: 128));
            AddPrimaryKey("dbo.ApplicationAccessors", new[] { "InstanceName", "ApplicationId", "IntuneIds" });
        }
    }
}
