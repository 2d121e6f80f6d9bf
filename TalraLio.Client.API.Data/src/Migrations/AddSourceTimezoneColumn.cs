/*
 * Adds a required integer Timezone column to the Performance table and drops that column again
 * when the migration is rolled back.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;

    public partial class AddSourceTimezoneColumn : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Performance", "Timezone", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Performance", "Timezone");
        }
    }
}
