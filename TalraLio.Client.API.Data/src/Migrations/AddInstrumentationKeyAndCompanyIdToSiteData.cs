/*
 * Adds InstrumentationKey and InstrumentationCompanyId to SiteData; Down removes them in reverse
 * order of creation.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddInstrumentationKeyAndCompanyIdToSiteData : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.SiteData", "InstrumentationKey", c => c.String());
            // Non-nullable Guid, so existing site rows must get a value when the column is added.
            AddColumn("dbo.SiteData", "InstrumentationCompanyId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SiteData", "InstrumentationCompanyId");
            DropColumn("dbo.SiteData", "InstrumentationKey");
        }
    }
}
