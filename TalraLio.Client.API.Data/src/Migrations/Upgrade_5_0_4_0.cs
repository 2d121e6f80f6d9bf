/*
 * Adds columns to the folder, task, work type and user data tables, creates five linked deadline
 * tables and marks every sync record for a full refresh, with Down removing the columns and tables
 * again. Entity Framework runs Up when the migration is applied and Down when it is rolled back.
 * The Id in the metadata half decides where this migration falls among the others. The deadline
 * tables form a chain: rule sets hold states, actions move between two states, change reasons hang
 * off actions, and per-task deadline history points at all of them.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Upgrade_5_0_4_0 : DbMigration
    {
        /// <summary>
        /// Builds the schema in dependency order, because each CreateTable also creates its foreign
        /// keys, and those need their target tables to exist already.
        /// </summary>
        public override void Up()
        {
            // The new flag columns are declared non-nullable booleans, so every row, old or new,
            // must hold a true or false value.
            AddColumn("dbo.Folders", "IsExpanded", c => c.Boolean(nullable: false));
            AddColumn("dbo.Tasks", "Copied", c => c.Boolean(nullable: false));
            // OwnerId is the only new column here that allows null, so existing folders can be
            // left without an owner.
            AddColumn("dbo.Folders", "OwnerId", c => c.Guid());
            AddColumn("dbo.WorkType", "DeadlineManagement", c => c.Boolean(nullable: false));
            // Id is a plain int with no identity option, so the database generates no keys and
            // each insert must supply its own Id. Text holds a LanguagesText key rather than the
            // text itself, and deleting that text row cascades to the rule set.
            CreateTable(
                "dbo.DeadlineRuleSet",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Text = c.Int(nullable: false),
                        IsContainer = c.Int(nullable: false),
                        Guid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.Text, cascadeDelete: true)
                .Index(t => t.Text);
            
            // Created after DeadlineRuleSet because its DeadlineRuleSet column is a foreign key to
            // that table; deleting a rule set cascades to its states.
            CreateTable(
                "dbo.DeadlineState",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Text = c.Int(nullable: false),
                        DeadlineRuleSet = c.Int(nullable: false),
                        Guid = c.Guid(nullable: false),
                        DeadlinePanelState = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.Text, cascadeDelete: true)
                .ForeignKey("dbo.DeadlineRuleSet", t => t.DeadlineRuleSet, cascadeDelete: true)
                .Index(t => t.DeadlineRuleSet)
                .Index(t => t.Text);
            
            // Has two foreign keys into DeadlineState, so one row describes a move between two
            // states; for example, InitialStateId 1 with TargetStateId 3 is an action leading from
            // state 1 to state 3.
            CreateTable(
                "dbo.DeadlineStateAction",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Text = c.Int(nullable: false),
                        TargetStateId = c.Int(nullable: false),
                        InitialStateId = c.Int(nullable: false),
                        RequireSuppliedReason = c.Boolean(nullable: false),
                        AddToConversation = c.Boolean(nullable: false),
                        Guid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DeadlineState", t => t.InitialStateId, cascadeDelete: true)
                .ForeignKey("dbo.LanguagesText", t => t.Text, cascadeDelete: true)
                .ForeignKey("dbo.DeadlineState", t => t.TargetStateId, cascadeDelete: true)
                .Index(t => t.InitialStateId)
                .Index(t => t.TargetStateId)
                .Index(t => t.Text);
            
            // Each change reason belongs to one action through DeadlineStateActionId and is
            // removed with it by cascade.
            CreateTable(
                "dbo.DeadlineChangeReason",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Text = c.Int(nullable: false),
                        DeadlineStateActionId = c.Int(nullable: false),
                        Guid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.Text, cascadeDelete: true)
                .ForeignKey("dbo.DeadlineStateAction", t => t.DeadlineStateActionId, cascadeDelete: true)
                .Index(t => t.DeadlineStateActionId)
                .Index(t => t.Text);
            
            // Keyed by TaskId plus ChangeIndex, so one task can hold many history rows, such as
            // ChangeIndex 0, 1 and 2 for three successive changes. InvokedActionId and
            // SuppliedReasonId are nullable and do not cascade, so a row may record a state with
            // no action or reason.
            CreateTable(
                "dbo.DeadlineInformation",
                c => new
                    {
                        TaskId = c.Guid(nullable: false),
                        ChangeIndex = c.Int(nullable: false),
                        StateId = c.Int(nullable: false),
                        InvokedActionId = c.Int(),
                        SuppliedReasonId = c.Int(),
                        Reason = c.String(),
                        WarningDay = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.TaskId, t.ChangeIndex })
                .ForeignKey("dbo.DeadlineStateAction", t => t.InvokedActionId, cascadeDelete: false)
                .ForeignKey("dbo.DeadlineState", t => t.StateId, cascadeDelete: true)
                .ForeignKey("dbo.DeadlineChangeReason", t => t.SuppliedReasonId, cascadeDelete: false)
                .ForeignKey("dbo.Tasks", t => t.TaskId, cascadeDelete: true)
                .Index(t => t.TaskId)
                .Index(t => t.StateId)
                .Index(t => t.InvokedActionId)
                .Index(t => t.SuppliedReasonId);
            
            // UserType is a non-nullable int column on the user data table.
            AddColumn("dbo.UserData", "UserType", c => c.Int(nullable: false));
            AddColumn("dbo.Tasks", "Open", c => c.Boolean(nullable: false));
            AddColumn("dbo.Tasks", "HasAttachment", c => c.Boolean(nullable: false));
            // Runs last, after all schema changes, and sets ForceFullRefresh on every SyncData
            // row; SQL Server converts the string 'true' to a bit value of 1.
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
        }
        
        /// <summary>
        /// Reverses Up but does not undo the ForceFullRefresh update, so the flags stay set after a
        /// rollback.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.Folders", "IsExpanded");
            DropColumn("dbo.Tasks", "Copied");
            DropColumn("dbo.Folders", "OwnerId");
            DropColumn("dbo.WorkType", "DeadlineManagement");
            // All foreign keys are dropped before any index or table, since a table cannot be
            // dropped while another table's constraint still references it.
            DropForeignKey("dbo.DeadlineInformation", "TaskId", "dbo.Tasks");
            DropForeignKey("dbo.DeadlineInformation", "SuppliedReasonId", "dbo.DeadlineChangeReason");
            DropForeignKey("dbo.DeadlineInformation", "StateId", "dbo.DeadlineState");
            DropForeignKey("dbo.DeadlineInformation", "InvokedActionId", "dbo.DeadlineStateAction");
            DropForeignKey("dbo.DeadlineStateAction", "TargetStateId", "dbo.DeadlineState");
            DropForeignKey("dbo.DeadlineChangeReason", "DeadlineStateActionId", "dbo.DeadlineStateAction");
            DropForeignKey("dbo.DeadlineChangeReason", "Text", "dbo.LanguagesText");
            DropForeignKey("dbo.DeadlineStateAction", "Text", "dbo.LanguagesText");
            DropForeignKey("dbo.DeadlineState", "DeadlineRuleSet", "dbo.DeadlineRuleSet");
            DropForeignKey("dbo.DeadlineRuleSet", "Text", "dbo.LanguagesText");
            DropForeignKey("dbo.DeadlineState", "Text", "dbo.LanguagesText");
            DropForeignKey("dbo.DeadlineStateAction", "InitialStateId", "dbo.DeadlineState");
            // Indexes are dropped only after the foreign keys that use them are gone.
            DropIndex("dbo.DeadlineChangeReason", new[] { "Text" });
            DropIndex("dbo.DeadlineChangeReason", new[] { "DeadlineStateActionId" });
            DropIndex("dbo.DeadlineRuleSet", new[] { "Text" });
            DropIndex("dbo.DeadlineState", new[] { "Text" });
            DropIndex("dbo.DeadlineState", new[] { "DeadlineRuleSet" });
            DropIndex("dbo.DeadlineStateAction", new[] { "Text" });
            DropIndex("dbo.DeadlineStateAction", new[] { "TargetStateId" });
            DropIndex("dbo.DeadlineStateAction", new[] { "InitialStateId" });
            DropIndex("dbo.DeadlineInformation", new[] { "SuppliedReasonId" });
            DropIndex("dbo.DeadlineInformation", new[] { "InvokedActionId" });
            DropIndex("dbo.DeadlineInformation", new[] { "StateId" });
            DropIndex("dbo.DeadlineInformation", new[] { "TaskId" });
            // The tables are dropped only after every foreign key between them has been removed,
            // which is why their order here does not matter.
            DropTable("dbo.DeadlineChangeReason");
            DropTable("dbo.DeadlineRuleSet");
            DropTable("dbo.DeadlineState");
            DropTable("dbo.DeadlineStateAction");
            DropTable("dbo.DeadlineInformation");
            // These three columns were added near the end of Up and are removed here last.
            DropColumn("dbo.UserData", "UserType");
            DropColumn("dbo.Tasks", "Open");
            DropColumn("dbo.Tasks", "HasAttachment");
        }
    }
}
