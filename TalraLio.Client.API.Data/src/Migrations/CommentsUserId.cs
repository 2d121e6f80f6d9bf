namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class CommentsUserId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CommentsUserId));

        string IMigrationMetadata.Id
        {
            get { return "201909112201572_CommentsUserId"; }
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
            AddColumn("dbo.TaskComments", "UserId", c => c.Guid(nullable: true));

            Sql(@"
UPDATE
    TaskComments
SET
    Date = datetime(
        TaskComments.Date,
        (
            SELECT printf(
                CASE WHEN Tasks.CreatedOffset > 0 THEN '-%s minutes' ELSE '+%s minutes' END,
                abs(Tasks.CreatedOffset)
            )
            FROM Tasks
            WHERE Tasks.Id = TaskComments.TaskId
        )
    ),
    ModifiedDate = datetime(
        TaskComments.ModifiedDate,
        (
            SELECT printf(
                CASE WHEN Tasks.CreatedOffset > 0 THEN '-%s minutes' ELSE '+%s minutes' END,
                abs(Tasks.CreatedOffset)
            )
            FROM Tasks
            WHERE Tasks.Id = TaskComments.TaskId
        )
    )
WHERE
    TaskComments.Action <> 0
            ");
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskComments", "UserId");

            Sql(@"
UPDATE
    TaskComments
SET
    Date = datetime(
        TaskComments.Date,
        (
            SELECT printf(
                CASE WHEN Tasks.CreatedOffset > 0 THEN '+%s minutes' ELSE '-%s minutes' END,
                abs(Tasks.CreatedOffset)
            )
            FROM Tasks
            WHERE Tasks.Id = TaskComments.TaskId
        )
    ),
    ModifiedDate = datetime(
        TaskComments.ModifiedDate,
        (
            SELECT printf(
                CASE WHEN Tasks.CreatedOffset > 0 THEN '+%s minutes' ELSE '-%s minutes' END,
                abs(Tasks.CreatedOffset)
            )
            FROM Tasks
            WHERE Tasks.Id = TaskComments.TaskId
        )
    )
WHERE
    TaskComments.Action <> 0
            ");
        }
    }
}
