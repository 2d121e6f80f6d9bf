namespace TalraLio.Client.API.Data.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    [ExcludeFromCodeCoverage]
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class RemoveUserActivity : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveUserActivity));
        
        string IMigrationMetadata.Id {
            get { return "202506121015550_RemoveUserActivity"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
