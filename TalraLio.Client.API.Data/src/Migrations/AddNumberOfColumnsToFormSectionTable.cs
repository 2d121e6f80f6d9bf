/*
 * Adds a non-nullable smallint NumberOfColumns column to dbo.FormSections, and Down drops it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddNumberOfColumnsToFormSectionTable : DbMigration
    {
        public override void Up()
        {
            // The default of 1 gives sections that already exist one column.
            AddColumn("dbo.FormSections", "NumberOfColumns", c => c.Short(nullable: false, defaultValue: 1));
        }
        
        public override void Down()
        {
            DropColumn("dbo.FormSections", "NumberOfColumns");
        }
    }
}
