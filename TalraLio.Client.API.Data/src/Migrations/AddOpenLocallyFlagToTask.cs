/*
 * Adds a required OpenLocally boolean to dbo.Tasks, with existing rows getting false, and drops it
 * again on downgrade.
 */
using System;
using System.Data.Entity.Migrations;

namespace TalraLio.Client.API.Data.Migrations
{
  public partial class AddOpenLocallyFlagToTask : DbMigration
  {
    public override void Up()
    {
      AddColumn("dbo.Tasks", "OpenLocally", c => c.Boolean(defaultValue: false, nullable: false));
    }
    
    public override void Down()
    {
      DropColumn("dbo.Tasks", "OpenLocally");
    }
  }
}
