/*
 * Creates dbo.TaskComments, where each row belongs to one task, and removes it again on rollback.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TaskComments : DbMigration
    {
        public override void Up()
        {
            // Deleting a task also deletes its comments through the cascading foreign key, and
            // TaskId is indexed for lookups by task; the two visibility flags are required ints.
            CreateTable(
                "dbo.TaskComments",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        TaskId = c.Guid(nullable: false),
                        Comment = c.String(maxLength: 50),
                        CommentDate = c.DateTime(),
                        CommentText = c.String(maxLength: 1000),
                        IsVisibleToInitiatorFlag = c.Int(nullable: false),
                        IsVisibleToOwnerFlag = c.Int(nullable: false),
                        CommentType = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Tasks", t => t.TaskId, cascadeDelete: true)
                .Index(t => t.TaskId);
            
        }
        
        public override void Down()
        {
            // This reverses Up: the foreign key and the index come off before the table itself is
            // dropped.
            DropForeignKey("dbo.TaskComments", "TaskId", "dbo.Tasks");
            DropIndex("dbo.TaskComments", new[] { "TaskId" });
            DropTable("dbo.TaskComments");
        }
    }
}
