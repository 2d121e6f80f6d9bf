/*
 * Fills zero column orders in UserColumnPreferences from the GridColumns row with the same Id and
 * FolderType. Rollback does nothing.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Upgrade_5_0_4_1 : DbMigration
    {
        public override void Up()
        {
            // If no GridColumns row matches, the subquery yields NULL.
            this.Sql("UPDATE UserColumnPreferences SET ColumnOrder = (SELECT ColumnOrder FROM GridColumns WHERE Id = UserColumnPreferences.Id And GridColumns.FolderType = UserColumnPreferences.FolderType) WHERE UserColumnPreferences.ColumnOrder = 0");
        }
        
        public override void Down()
        {
           
        }
    }
}
