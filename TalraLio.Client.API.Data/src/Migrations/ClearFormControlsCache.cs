/*
 * Deletes every row of FormInstance both when the migration is applied and when it is rolled back,
 * with no schema change.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class ClearFormControlsCache : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            ClearCache();
        }
        
        public override void Down()
        {
            ClearCache();
        }
        
        private void ClearCache()
        {
            // There is no WHERE clause, so the whole table is emptied.
            Sql("DELETE FROM FormInstance");
        }
    }
}
