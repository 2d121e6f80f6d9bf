/*
 * Creates dbo.FormInstance, keyed by a Guid Id, on upgrade and drops it with all its rows on
 * downgrade.
 */
using System;
using System.Data.Entity.Migrations;

namespace TalraLio.Client.API.Data.Migrations
{
  public partial class FormInstance : DbMigration
  {
    public override void Up()
    {
      // CustomerId may be null; Evaluation is required.
      CreateTable(
        "dbo.FormInstance",
        c => new
        {
          Id = c.Guid(nullable: false),
          CustomerId = c.String(),
          Evaluation = c.DateTime(nullable: false)
        }).PrimaryKey(t => t.Id);
    }

    public override void Down()
    {
      DropTable("dbo.FormInstance");
    }
  }
}
