namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddAuthorDepartmentIdToTasks : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddAuthorDepartmentIdToTasks));

        string IMigrationMetadata.Id
        {
            get { return "202407231305000_AddAuthorDepartmentIdToTasks"; }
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
            AddColumn("dbo.Tasks", "AuthorDepartmentId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "AuthorDepartmentId");
        }
    }
}
