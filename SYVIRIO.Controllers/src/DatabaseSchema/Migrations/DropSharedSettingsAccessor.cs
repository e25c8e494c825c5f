namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.0")]
    public sealed class DropSharedSettingsAccessor : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DropSharedSettingsAccessor));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "202005071435052_DropSharedSettingsAccessor"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropTable("dbo.SharedSettingsAccessors");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.SharedSettingsAccessors",
                c => new
                    {
                        InstanceName = c.String(nullable: false, maxLength: 128),
                        DatabaseMachineName = c.String(),
                        DatabaseInstance = c.Boolean(nullable: false),
                        DatabaseCustomPort = c.Boolean(nullable: false),
                        DatabaseCustomPortNumber = c.String(),
                        Authenticate = c.Boolean(nullable: false),
                        AuthUser = c.String(),
                        AuthValue = c.String(),
                        CommPort = c.Boolean(nullable: false),
                        ComPortNumber = c.String(),
                        PollIntervalEnable = c.Boolean(nullable: false),
                        PollIntervalDuration = c.Int(nullable: false),
                        SCCMRedundancyEnable = c.Boolean(nullable: false),
                        RedundantSCCMServerName = c.String(),
                        IisAuthUser = c.String(),
                        IisAuthValue = c.String(),
                        IisModeSsl = c.Boolean(nullable: false),
                        IisPortSpecified = c.Boolean(nullable: false),
                        IisPortNumber = c.String(),
                        ContentBroadcasting = c.Boolean(nullable: false),
                        DefaultLogEnabled = c.Boolean(nullable: false),
                        DefaultLogFile = c.String(),
                        DefaultLogLevel = c.String(),
                        DashboardLogEnabled = c.Boolean(nullable: false),
                        DashboardLogFile = c.String(),
                        DashboardLogLevel = c.String(),
                        MappingLogEnabled = c.Boolean(nullable: false),
                        MappingLogFile = c.String(),
                        MappingLogLevel = c.String(),
                        ServerMode = c.String(),
                        LoadbalancingSelected = c.Boolean(nullable: false),
                        ServerLocationUrl = c.String(),
                        ParentIdentifier = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceName);
            
        }
    }
}
