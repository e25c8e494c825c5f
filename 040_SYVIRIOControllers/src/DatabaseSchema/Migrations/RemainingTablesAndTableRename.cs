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
                        Published = c.DateTime(nullable: false),
                        Expires = c.DateTime(nullable: false),
                        EventId = c.String(maxLength: 256),
                        InformationUrl = c.String(maxLength: 256),
                        AlertId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.Id });
            
            CreateTable(
                "dbo.AlertSubscriptionAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 4),
                        Id = c.Int(nullable: false),
                        EventId = c.String(maxLength: 256),
                        Created = c.DateTime(nullable: false),
                        Modified = c.DateTime(nullable: false),
                        SerializedTrigger = c.String(maxLength: 256),
                        SortingKey = c.String(maxLength: 256),
                        AlertId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.Id });
            
            CreateTable(
                "dbo.OperationStateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 36),
                        PackageId = c.Guid(nullable: false),
                        OfflinePackagePath = c.String(maxLength: 1024),
                        Created = c.DateTime(nullable: false),
                        Error = c.String(maxLength: 256),
                        AdminAssignmentScope = c.String(maxLength: 256),
                        State = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.PackageId });
            
            CreateTable(
                "dbo.UpdateGroupStateAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 36),
                        UpdateGroupId = c.String(maxLength: 1024),
                        Created = c.DateTime(nullable: false),
                        Error = c.String(maxLength: 256),
                        AdminAssignmentScope = c.String(maxLength: 256),
                        State = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            CreateTable(
                "dbo.UserSettingsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 64),
                        User = c.String(nullable: false, maxLength: 256),
                        TimeZone = c.String(maxLength: 256),
                        LastSeen = c.DateTime(nullable: false),
                        DismissedAlerts = c.String(maxLength: 256),
                        DismissedDeploymentProgressAlerts = c.String(maxLength: 256),
                        Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.InstanceName, t.User });
            
        }
    }
}
