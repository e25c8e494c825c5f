using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class SetMaxLengthOwnerColumn : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SetMaxLengthOwnerColumn));
        
        string IMigrationMetadata.Id
        {
            get { return "202009291634167_SetMaxLengthOwnerColumn"; }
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
