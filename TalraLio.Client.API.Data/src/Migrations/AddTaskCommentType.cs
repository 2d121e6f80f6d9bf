/*
 * Adds a required integer Type column to TaskComments; Down drops it along with its values.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddTaskCommentType : DbMigration
    {
        public override void Up()
        {
            // Existing comments must be given a value.
            AddColumn("dbo.TaskComments", "Type", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskComments", "Type");
        }
    }
}
