/*
 * Adds an optional AuthorDepartmentName column of at most 50 characters to dbo.Tasks; Down removes
 * it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddAuthorDepartmentNameToTask : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Tasks", "AuthorDepartmentName", c => c.String(maxLength: 50));
        }
        
        public override void Down()
        {
            // Dropping the column discards any stored department names.
            DropColumn("dbo.Tasks", "AuthorDepartmentName");
        }
    }
}
