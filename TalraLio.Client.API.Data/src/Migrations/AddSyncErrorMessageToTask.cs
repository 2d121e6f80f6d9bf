namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddSyncErrorMessageToTask : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSyncErrorMessageToTask));

        string IMigrationMetadata.Id
        {
            get { return "202606100812576_AddSyncErrorMessageToTask"; }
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
            AddColumn("dbo.Tasks", "SyncErrorMessage", c => c.String(maxLength: 8000));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "SyncErrorMessage");
        }
    }
}
