namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class TaskCommentsAddedCopyFromId : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.TaskComments", "CopyFromId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskComments", "CopyFromId");
        }

        string IMigrationMetadata.Id
        {
            get { return "201708210806253_TaskCommentsAddedCopyFromId"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(TaskCommentsAddedCopyFromId));
    }
}
