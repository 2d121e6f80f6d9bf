/*
 * Up rebuilds UserActivity from scratch, adds creation-offset and sent columns to Tasks, sets
 * every SyncData row to force a full refresh, and adds a nullable State Guid to Performance. Down
 * drops the added columns and the UserActivity table.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Upgrade_5_0_3_0 : DbMigration
    {
        public override void Up()
        {
            // Dropping the table before CreateTable discards all existing UserActivity rows,
            // because none are copied into the new table.
            DropTable("dbo.UserActivity");
            
            CreateTable(
                "dbo.UserActivity",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        SessionId = c.Guid(nullable: false),
                        TaskId = c.Guid(nullable: false),
                        UpdateVersion = c.Int(nullable: false),
                        LastActive = c.DateTimeOffset(nullable: false),
                        ActivityType = c.Int(nullable: false),
                        LocationId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            AddColumn("Tasks", "CreatedOffset", c => c.Int(nullable: false));
            AddColumn("Tasks", "Sent", c => c.DateTime());
            AddColumn("Tasks", "SentOffset", c => c.Int());
            
            // There is no WHERE clause, so every SyncData row gets ForceFullRefresh set.
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
            

            AddColumn("dbo.Performance", "State", c => c.Guid());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "Sent");
            DropColumn("dbo.Tasks", "CreatedOffset");
            DropColumn("dbo.Tasks", "SentOffset");
            // Down drops UserActivity outright, so the table's layout from before Up is not
            // restored.
            DropTable("dbo.UserActivity");
            DropColumn("dbo.Performance", "State");
        }
    }
}
