/*
 * Creates a FormTemplate table and a child FormTemplateValue table of named values, then marks
 * sync data for a full refresh. Rollback drops both tables, child first.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FormTemplate : DbMigration
    {
        public override void Up()
        {
            // Every column except Name is required, including the sync fields EntitySyncId,
            // ModifiedDateTime and SyncAction.
            CreateTable(
                "dbo.FormTemplate",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        CreatedDateTime = c.DateTime(nullable: false),
                        AccountPersonId = c.Guid(nullable: false),
                        EntitySyncId = c.Guid(nullable: false),
                        ModifiedDateTime = c.DateTime(nullable: false),
                        SyncAction = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Because the key is the template id plus Name, each name can appear only once per
            // template. Name is capped at 50 characters and Value at 1024, and deleting a template
            // cascades to its values.
            CreateTable(
                "dbo.FormTemplateValue",
                c => new
                    {
                        FormTemplateId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        Value = c.String(maxLength: 1024),
                    })
                .PrimaryKey(t => new { t.FormTemplateId, Name = t.Name })
                .ForeignKey("dbo.FormTemplate", t => t.FormTemplateId, cascadeDelete: true)
                .Index(t => t.FormTemplateId);
            
            // The statement has no WHERE clause, so it sets every SyncData row.
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'"); // ensures full refresh for clients to pick up new form templates without having to full-sync
        }
        
        public override void Down()
        {
            // FormTemplateValue goes first because its foreign key references FormTemplate.
            DropForeignKey("dbo.FormTemplateValue", "FormTemplateId", "dbo.FormTemplate");
            DropIndex("dbo.FormTemplateValue", new[] { "FormTemplateId" });
            DropTable("dbo.FormTemplateValue");
            DropTable("dbo.FormTemplate");
        }
    }
}
