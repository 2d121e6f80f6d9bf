namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddOfficeIdToTaskAndUser : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Tasks", "OfficeId", c => c.Guid());
            AddColumn("dbo.User", "OfficeId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.User", "OfficeId");
            DropColumn("dbo.Tasks", "OfficeId");
        }

        string IMigrationMetadata.Id
        {
            get { return "201707291734145_AddOfficeIdToTaskAndUser"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddOfficeIdToTaskAndUser));
    }
}
