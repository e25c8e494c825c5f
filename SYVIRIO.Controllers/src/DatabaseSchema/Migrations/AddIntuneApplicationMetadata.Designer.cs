using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.0")]
    public sealed partial class AddIntuneApplicationMetadata : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIntuneApplicationMetadata));
        
        string IMigrationMetadata.Id
        {
            get { return "202008141859518_AddIntuneApplicationMetadata"; }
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
