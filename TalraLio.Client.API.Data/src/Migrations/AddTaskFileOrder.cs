/*
 * Adds a required integer Order column to TaskFiles and drops it on Down.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddTaskFileOrder : DbMigration
    {
        public override void Up()
        {
            // EF brackets the name, so the reserved word Order works.
            AddColumn("dbo.TaskFiles", "Order", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskFiles", "Order");
        }
    }
}
