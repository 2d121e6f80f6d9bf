namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddGroupTaskIdToTasks : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddGroupTaskIdToTasks));

        string IMigrationMetadata.Id
        {
            get { return "202104071308406_AddGroupTaskIdToTasks"; }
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
            AddColumn("dbo.Tasks", "GroupTaskId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "GroupTaskId");
        }
    }
}
