/*
 * Adds a required CreatedBy Guid to dbo.Tasks and fills it for existing rows from SubmittedBy or,
 * when that is null, from Author.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreatedBy : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Tasks", "CreatedBy", c => c.Guid(nullable: false));
            // Rows already holding a non-empty value are left untouched.
            Sql(String.Format("UPDATE Tasks SET CreatedBy = CASE WHEN SubmittedBy IS NULL THEN Author ELSE SubmittedBy END WHERE CreatedBy = '{0}'", Guid.Empty));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "CreatedBy");
        }
    }
}
