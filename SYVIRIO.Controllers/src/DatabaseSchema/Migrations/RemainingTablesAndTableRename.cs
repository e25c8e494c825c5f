namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RemainingTablesAndTableRename : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemainingTablesAndTableRename));
        
        string IMigrationMetadata.Id
        {
            get { return "202001141458026_RemainingTablesAndTableRename"; }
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
            DropTable("dbo.UserSettingsAccessors");
            DropTable("dbo.UpdateGroupStateAccessors");
            DropTable("dbo.OperationStateAccessors");
            DropTable("dbo.AlertSubscriptionAccessors");
            DropTable("dbo.AlertEventAccessors");
            RenameTable(name: "dbo.ApplicationSettingsAccessors", newName: "PatchSettingsAccessors");
        }
        
        public override void Up()
        {
            RenameTable(name: "dbo.PatchSettingsAccessors", newName: "ApplicationSettingsAccessors");
            CreateTable(
                "dbo.AlertEventAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 36),
                        Id = c.Int(nullable: false),
                        TriggeredAt = c.DateTime(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.Id });
            
            CreateTable(
                "dbo.AlertSubscriptionAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 4),
                        Id = c.Int(nullable: false),
                        TriggeredAt = c.DateTime(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                        Subscriber = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.Id });
            
            CreateTable(
                "dbo.OperationStateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 36),
                        PackageId = c.Guid(nullable: false),
                        OperationStateSerialized = c.String(maxLength: 1024),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.PackageId });
            
            CreateTable(
                "dbo.UpdateGroupStateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 36),
                        UpdateGroupStateSerialized = c.String(maxLength: 1024),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            CreateTable(
                "dbo.UserSettingsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 64),
                        User = c.String(nullable: false, maxLength: 256),
                        Value = c.String(maxLength: 256),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(maxLength: 256),
                        LastModifiedByUser = c.String(maxLength: 256),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.User });
            
        }
    }
}
