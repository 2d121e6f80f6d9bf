/*
 * Adds a non-nullable 64-bit AuxFileTimestamp column to dbo.Tasks on upgrade and drops it on
 * downgrade.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddAuxFileTimestampColumnToTask : DbMigration
    {
        public override void Up()
        {
            // The default of 0 fills rows that already exist.
            AddColumn("dbo.Tasks", "AuxFileTimestamp", c => c.Long(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "AuxFileTimestamp");
        }
    }
}
