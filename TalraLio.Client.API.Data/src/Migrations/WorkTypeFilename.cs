/*
 * Adds an optional text Filename column to the WorkType table and drops it again on rollback.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class WorkTypeFilename : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.WorkType", "Filename", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.WorkType", "Filename");
        }
    }
}
