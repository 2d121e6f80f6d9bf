/*
 * Up adds a nullable SessionId Guid column to dbo.Performance, so existing rows hold NULL, and
 * Down drops it again.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Upgrade_5_0_3_1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Performance", "SessionId", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Performance", "SessionId");
        }
    }
}
