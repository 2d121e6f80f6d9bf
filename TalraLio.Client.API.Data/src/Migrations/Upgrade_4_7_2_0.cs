/*
 * Schema migration that adds a HousekeepingFiles table and new columns on four existing tables,
 * and whose Down removes exactly what Up adds.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Upgrade_4_7_2_0 : DbMigration
    {
        public override void Up()
        {
            // Id is a non-null Guid primary key, while Name is left nullable.
            CreateTable(
                "dbo.HousekeepingFiles",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Height, Width, GroupOrder and Visible are non-nullable, so rows already in these
            // tables need a value for them when the columns are added.
            AddColumn("dbo.UISettings", "Height", c => c.Int(nullable: false));
            AddColumn("dbo.UISettings", "Width", c => c.Int(nullable: false));
            AddColumn("dbo.UserColumnPreferences", "GroupOrder", c => c.Int(nullable: false));
            // FilterControlId and StartBy are nullable, so existing rows simply get null.
            AddColumn("dbo.FormControls", "FilterControlId", c => c.Guid());
            AddColumn("dbo.FormControls", "Visible", c => c.Boolean(nullable: false));
            AddColumn("dbo.Tasks", "StartBy", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Dropping these columns and the table discards any data stored in them since Up ran.
            DropTable("dbo.HousekeepingFiles");
            DropColumn("dbo.UISettings", "Height");
            DropColumn("dbo.UISettings", "Width");
            DropColumn("dbo.UserColumnPreferences", "GroupOrder");
            DropColumn("dbo.FormControls", "FilterControlId");
            DropColumn("dbo.FormControls", "Visible");
            DropColumn("dbo.Tasks", "StartBy");
        }
    }
}
