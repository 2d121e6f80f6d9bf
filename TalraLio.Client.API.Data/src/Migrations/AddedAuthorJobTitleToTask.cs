/*
 * Adds an optional AuthorJobTitle column of up to 256 characters to dbo.Tasks and drops it on
 * rollback.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedAuthorJobTitleToTask : DbMigration
    {
        public override void Up()
        {
            // Existing rows receive null here.
            AddColumn("dbo.Tasks", "AuthorJobTitle", c => c.String(maxLength: 256));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "AuthorJobTitle");
        }
    }
}
