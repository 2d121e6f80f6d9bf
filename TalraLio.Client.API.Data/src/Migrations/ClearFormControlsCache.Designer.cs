namespace TalraLio.Client.API.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Resources;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ClearFormControlsCache : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ClearFormControlsCache));
        
        string IMigrationMetadata.Id
        {
            get { return "202305120927417_ClearFormControlsCache"; }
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
