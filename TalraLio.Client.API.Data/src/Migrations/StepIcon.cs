/*
 * Schema migration that adds a StepIconId Guid column to dbo.Tasks in Up and removes it in Down.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class StepIcon : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing task rows get null, which matches the nullable
            // Task.StepIconId property.
            AddColumn("dbo.Tasks", "StepIconId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "StepIconId");
        }
    }
}
