/*
 * Adds an optional GroupTaskIdentifier text column to Tasks; Down drops it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddGroupTaskIdentifierToTask : DbMigration
    {
        public override void Up()
        {
            // Nullable by default, so existing rows hold NULL; limited to 50 characters.
            AddColumn("dbo.Tasks", "GroupTaskIdentifier", c => c.String(maxLength: 50));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "GroupTaskIdentifier");
        }
    }
}
