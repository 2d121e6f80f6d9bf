/*
 * Adds non-nullable smallint Size and Space columns to dbo.FormControls, each defaulting to 1 for
 * rows that already exist; Down drops both.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSizeAndSpaceColumnsToFormControlsTable : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.FormControls", "Size", c => c.Short(nullable: false, defaultValue: 1));
            AddColumn("dbo.FormControls", "Space", c => c.Short(nullable: false, defaultValue: 1));
        }
        
        public override void Down()
        {
            // Neither column has a key or index, so each one drops on its own.
            DropColumn("dbo.FormControls", "Size");
            DropColumn("dbo.FormControls", "Space");
        }
    }
}
