/*
 * Sets ForceFullRefresh on every SyncData row; rolling back leaves the flag as Up set it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ForceClientFullRefresh : DbMigration
    {
        public override void Up()
        {
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
        }
        
        public override void Down()
        {
        }
    }
}
