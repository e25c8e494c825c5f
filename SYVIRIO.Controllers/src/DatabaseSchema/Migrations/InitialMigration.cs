namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class InitialMigration : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InitialMigration));
        
        string IMigrationMetadata.Id
        {
            get { return "201908022246282_InitialMigration"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.AlertsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        Id = c.Int(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        IsEnabled = c.Boolean(nullable: false),
                        Severity = c.Int(nullable: false),
                        TriggeredByMachine = c.String(),
                        TriggeredByUser = c.String(),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(),
                        LastModifiedByUser = c.String(),
                        Revision = c.Guid(nullable: false),
                        TriggeredAt = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            CreateTable(
                "dbo.ScheduledTaskAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        ScheduledTaskSerialized = c.String(),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(),
                        LastModifiedByUser = c.String(),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            CreateTable(
                "dbo.SharedSettingsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        CloudAccountId = c.String(),
                        CustomerId = c.String(),
                        IsAdministrator = c.Boolean(nullable: false),
                        IsTenantRegistered = c.Boolean(nullable: false),
                        LastChangedBy = c.String(),
                        LastUpdateAvailableRelease = c.String(),
                        LastUpdatedUtc = c.String(),
                        MaximumStoredVersions = c.Boolean(nullable: false),
                        MefTransaction = c.Boolean(nullable: false),
                        NotificationAddress = c.String(),
                        NotificationPort = c.String(),
                        NotificationScheme = c.String(),
                        PilotCollectionIds = c.String(),
                        ProductKey = c.String(),
                        RebootDelay = c.Int(nullable: false),
                        RebootDuringBusinessHours = c.Boolean(nullable: false),
                        RebootMessage = c.String(),
                        ServicePrincipalId = c.String(),
                        ServerInstalled = c.Boolean(nullable: false),
                        SoftwareCenterNotification = c.Boolean(nullable: false),
                        TenantId = c.String(),
                        WsusServer = c.String(),
                        WsusServerPort = c.Int(nullable: false),
                        SessionStateTimeoutInMinutes = c.Int(nullable: false),
                        LastUpdated = c.DateTime(nullable: false),
                        LastTaskResult = c.String(),
                        LastTaskMessage = c.String(),
                        LastTaskTrigger = c.DateTime(nullable: false),
                        RunAsRequestor = c.String(),
                        ScheduledTaskGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
            CreateTable(
                "dbo.SmartFilterGroupAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        SmartFilterGroupSerialized = c.String(),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastModifiedByMachine = c.String(),
                        LastModifiedByUser = c.String(),
                        Revision = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.SmartFilterGroupAccessors");
            DropTable("dbo.SharedSettingsAccessors");
            DropTable("dbo.ScheduledTaskAccessors");
            DropTable("dbo.AlertsAccessors");
        }
    }
}
