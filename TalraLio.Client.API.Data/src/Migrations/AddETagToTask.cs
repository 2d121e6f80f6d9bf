namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddETagToTask : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddETagToTask));

        string IMigrationMetadata.Id
        {
            get { return "202506111534131_AddETagToTask"; }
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
            AddColumn("dbo.Tasks", "ETag", c => c.String(nullable: true, maxLength: 128));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "ETag");
        }
    }
}
