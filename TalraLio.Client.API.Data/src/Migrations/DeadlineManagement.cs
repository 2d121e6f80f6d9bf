/*
 * Rebuilds the deadline schema: four deadline tables are dropped and recreated with new
 * definitions, a join table pairing change reasons with state actions is added, and several
 * existing tables gain columns. Up runs as one ordered script. Every new table links its display
 * text to LanguagesText through a Guid column. The link from states to a rule set version is added
 * only after both tables exist. The final statement flags every SyncData row for a full refresh.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DeadlineManagement : DbMigration
    {
        public override void Up()
        {
            // The drops must come before the creates because the new tables reuse the same names.
            DropTable("dbo.DeadlineRuleSet");
            DropTable("dbo.DeadlineState");
            DropTable("dbo.DeadlineStateAction");
            DropTable("dbo.DeadlineChangeReason");
            
            // The key is the pair (Id, Version), so rows (3, 1) and (3, 2) can coexist as two
            // versions of rule set 3.
            CreateTable(
                "dbo.DeadlineRuleSet",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                        DueByRequired = c.Boolean(nullable: false, defaultValue: false),
                        Name = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.Version })
                .ForeignKey("dbo.LanguagesText", t => t.Name)
                .Index(t => t.Name);
            
            // Keyed by Id alone. DeadlineRuleSet together with Version names one rule set version,
            // and that link is enforced by the foreign key added near the end of Up.
            CreateTable(
                "dbo.DeadlineState",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                        DeadlineRuleSet = c.Int(nullable: false),
                        Name = c.Guid(nullable: false),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.Name)
                .Index(t => t.Name);
            
            // An action moves a deadline from InitialStateId to TargetStateId. Both point at
            // DeadlineState, so each has its own foreign key and index.
            CreateTable(
                "dbo.DeadlineStateAction",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                        InitialStateId = c.Int(nullable: false),
                        TargetStateId = c.Int(nullable: false),
                        Text = c.Guid(nullable: false),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DeadlineState", t => t.InitialStateId)
                .ForeignKey("dbo.LanguagesText", t => t.Text)
                .ForeignKey("dbo.DeadlineState", t => t.TargetStateId)
                .Index(t => t.InitialStateId)
                .Index(t => t.TargetStateId)
                .Index(t => t.Text);
            
            CreateTable(
                "dbo.DeadlineChangeReason",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Required = c.Boolean(nullable: false),
                        Text = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.Text)
                .Index(t => t.Text);
            
            // The composite key lets each pair appear at most once.
            CreateTable(
                "dbo.ReasonActions",
                c => new
                    {
                        ActionId = c.Int(nullable: false),
                        ReasonId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ActionId, t.ReasonId })
                .ForeignKey("dbo.DeadlineChangeReason", t => t.ActionId)
                .ForeignKey("dbo.DeadlineStateAction", t => t.ReasonId)
                .Index(t => t.ActionId)
                .Index(t => t.ReasonId);
            
            // These three columns are nullable, so existing rows receive NULL.
            AddColumn("dbo.Tasks", "DeadlineStateTextId", c => c.Guid());
            AddColumn("dbo.DeadlineInformation", "DeliveryDate", c => c.DateTime());
            AddColumn("dbo.DeadlineInformation", "Override", c => c.Long());
            AddColumn("dbo.Priorities", "IsDefaultDueBy", c => c.Boolean(nullable: false));
            AddColumn("dbo.WorkflowSteps", "Options", c => c.Int(nullable: false));
            AddForeignKey("dbo.Tasks", "DeadlineStateTextId", "dbo.LanguagesText", "Id");
            // With cascade delete, removing a rule set version also removes the states that
            // reference it.
            AddForeignKey("dbo.DeadlineState", new[] { "DeadlineRuleSet", "Version" }, "dbo.DeadlineRuleSet", new[] { "Id", "Version" }, cascadeDelete: true);

            // There is no WHERE clause, so every SyncData row is flagged.
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
        }

        public override void Down()
        {
        }
    }
}
