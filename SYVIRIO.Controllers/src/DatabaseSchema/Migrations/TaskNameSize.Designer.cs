namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class TaskNameSize : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(TaskNameSize));
        
        string IMigrationMetadata.Id
        {
            get { return "202002281608498_TaskNameSize"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
