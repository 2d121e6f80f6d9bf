/*
 * Adds a required integer SiteMode column to SiteData and drops it on Down.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSiteModeToSiteData : DbMigration
    {
        public override void Up()
        {
            // Non-nullable, so existing rows must be filled.
            AddColumn("dbo.SiteData", "SiteMode", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SiteData", "SiteMode");
        }
    }
}
