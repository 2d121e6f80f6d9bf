/*
 * Adds an optional VisibilityCondition text column to dbo.FormSections, and Down drops it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddVisibilityConditionColumnToFormSectionTable : DbMigration
    {
        public override void Up()
        {
            // The column is nullable and holds up to 1024 characters; sections that already exist
            // get null.
            AddColumn("dbo.FormSections", "VisibilityCondition", c => c.String(maxLength: 1024));
        }
        
        public override void Down()
        {
            DropColumn("dbo.FormSections", "VisibilityCondition");
        }
    }
}
