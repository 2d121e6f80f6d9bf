/*
 * Adds a HasComments flag to Tasks and sets ForceFullRefresh on every SyncData row.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class HasComments : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Tasks", "HasComments", c => c.Boolean(nullable: false, defaultValue: false));

            // Existing tasks all start false; Down leaves this flag set.
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "HasComments");
        }
    }
}
