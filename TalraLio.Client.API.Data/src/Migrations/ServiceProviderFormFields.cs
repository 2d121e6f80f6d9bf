/*
 * Adds four columns to dbo.Forms for an external form id, an external instance id, a service
 * provider id and a read-only flag, and drops them on downgrade.
 */
using System;
using System.Data.Entity.Migrations;

namespace TalraLio.Client.API.Data.Migrations
{
  public partial class ServiceProviderFormFields : DbMigration
  {
    public override void Up()
    {
      // Both Guid columns are nullable, so existing forms keep null ids.
      AddColumn("dbo.Forms", "ExternalFormId", c => c.Guid());
      AddColumn("dbo.Forms", "ExternalInstanceId", c => c.Guid());
      AddColumn("dbo.Forms", "ServiceProviderId", c => c.String(maxLength: 50));
      AddColumn("dbo.Forms", "IsReadOnly", c => c.Boolean(nullable: false));
    }

    public override void Down()
    {
      DropColumn("dbo.Forms", "IsReadOnly");
      DropColumn("dbo.Forms", "ServiceProviderId");
      DropColumn("dbo.Forms", "ExternalInstanceId");
      DropColumn("dbo.Forms", "ExternalFormId");
    }
  }
}
