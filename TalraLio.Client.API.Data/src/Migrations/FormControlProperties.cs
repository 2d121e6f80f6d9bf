/*
 * Creates the FormControlProperties table of name/value pairs, each belonging to one FormControls
 * row, and removes it on rollback.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FormControlProperties : DbMigration
    {
        public override void Up()
        {
            // Deleting a FormControls row also deletes its properties through the cascading
            // foreign key, and the index on FormControlId serves that key.
            CreateTable(
                "dbo.FormControlProperties",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        FormControlId = c.Guid(nullable: false),
                        Name = c.String(),
                        Value = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FormControls", t => t.FormControlId, cascadeDelete: true)
                .Index(t => t.FormControlId);
            
        }
        
        public override void Down()
        {
            // Down runs Up in reverse, removing the foreign key and index before the table they
            // belong to.
            DropForeignKey("dbo.FormControlProperties", "FormControlId", "dbo.FormControls");
            DropIndex("dbo.FormControlProperties", new[] { "FormControlId" });
            DropTable("dbo.FormControlProperties");
        }
    }
}
