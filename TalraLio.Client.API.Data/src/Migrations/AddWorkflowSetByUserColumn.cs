/*
 * Adds a WorkflowSetByUser flag to Tasks and drops it on Down.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkflowSetByUserColumn : DbMigration
    {
        public override void Up()
        {
            // The explicit false default gives every existing task a defined value.
            AddColumn("dbo.Tasks", "WorkflowSetByUser", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "WorkflowSetByUser");
        }
    }
}
