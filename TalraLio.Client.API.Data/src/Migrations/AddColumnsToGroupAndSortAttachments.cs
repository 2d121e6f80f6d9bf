/*
 * Adds CreatedAt, optional ClientCreatedAt and AuxSubType columns to dbo.AuxFileData, plus a
 * MessageId string to dbo.TaskFiles; Down drops the same four columns in reverse order.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddColumnsToGroupAndSortAttachments : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AuxFileData", "CreatedAt", c => c.DateTime(nullable: false));
            // ClientCreatedAt is nullable, so rows that already exist stay null.
            AddColumn("dbo.AuxFileData", "ClientCreatedAt", c => c.DateTime());
            AddColumn("dbo.AuxFileData", "AuxSubType", c => c.Byte(nullable: false));
            AddColumn("dbo.TaskFiles", "MessageId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TaskFiles", "MessageId");
            DropColumn("dbo.AuxFileData", "AuxSubType");
            DropColumn("dbo.AuxFileData", "ClientCreatedAt");
            DropColumn("dbo.AuxFileData", "CreatedAt");
        }
    }
}
