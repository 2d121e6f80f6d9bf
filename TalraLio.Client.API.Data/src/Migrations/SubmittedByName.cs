/*
 * Adds nullable SubmittedByName text of up to 50 characters to dbo.Tasks, and Down drops it.
 */
using System;
using System.Data.Entity.Migrations;

namespace TalraLio.Client.API.Data.Migrations
{
  public partial class SubmittedByName : DbMigration
  {
    public override void Up()
    {
      AddColumn("dbo.Tasks", "SubmittedByName", c => c.String(maxLength: 50));
      // Sets ForceFullRefresh on every SyncData row, and Down does not undo this.
      Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
    }
    
    public override void Down()
    {
      DropColumn("dbo.Tasks", "SubmittedByName");
    }
  }
}
