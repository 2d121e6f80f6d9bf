/*
 * Adds a required Guid CurrentFormInstanceId column to WorkType; Down drops it.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorktypeCurrentFormInstanceId : DbMigration
    {
        public override void Up()
        {
            // Non-nullable, so each existing WorkType row must be given a value.
            AddColumn("dbo.WorkType", "CurrentFormInstanceId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.WorkType", "CurrentFormInstanceId");
        }
    }
}
