namespace TalraLio.Client.API.Data.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    [ExcludeFromCodeCoverage]
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class RemoveFailedLocalLoginAttempts : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveFailedLocalLoginAttempts));
        
        string IMigrationMetadata.Id {
            get { return "202510020655543_RemoveFailedLocalLoginAttempts"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
