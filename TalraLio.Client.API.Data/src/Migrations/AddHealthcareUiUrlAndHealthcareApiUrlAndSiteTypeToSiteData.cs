/*
 * Adds two URL columns and a required integer SiteType to SiteData; Down drops all three.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddHealthcareUiUrlAndHealthcareApiUrlAndSiteTypeToSiteData : DbMigration
    {
        public override void Up()
        {
            // No maxLength, so both URL columns are unbounded and nullable.
            AddColumn("dbo.SiteData", "HealthcareUiUrl", c => c.String());
            AddColumn("dbo.SiteData", "HealthcareApiUrl", c => c.String());
            // Non-nullable, so every existing site row must receive a value.
            AddColumn("dbo.SiteData", "SiteType", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SiteData", "HealthcareUiUrl");
            DropColumn("dbo.SiteData", "HealthcareApiUrl");
            DropColumn("dbo.SiteData", "SiteType");
        }
    }
}
