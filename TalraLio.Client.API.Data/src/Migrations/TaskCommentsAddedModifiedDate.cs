namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class TaskCommentsAddedModifiedDate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.TaskComments", "ModifiedDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskComments", "ModifiedDate");
        }

        string IMigrationMetadata.Id
        {
            get { return "201708031451169_TaskCommentsAddedModifiedDate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(TaskCommentsAddedModifiedDate));
    }
}
