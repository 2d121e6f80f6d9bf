/*
 * Creates the FormRoutingRules table, where each row links a form version to a target workflow
 * with FieldConditions text and an Order value. It also creates the FormRoutingRuleDepartments
 * table, keyed by rule and department. Down reverses this through two private helpers. It drops
 * the department table first, because its foreign keys point at FormRoutingRules.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddFormRoutingRuleTables : DbMigration
    {
        public override void Up()
        {
            // There are two links to dbo.Forms: FormVersionId cascades deletes, while the nullable
            // Form_InstanceId does not. The workflow link has no cascade, so deleting a workflow
            // that rules still reference fails.
            CreateTable(
                "dbo.FormRoutingRules",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        FormVersionId = c.Guid(nullable: false),
                        TargetWorkflowId = c.Guid(nullable: false),
                        FieldConditions = c.String(),
                        Order = c.Int(nullable: false),
                        Form_InstanceId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Forms", t => t.FormVersionId, cascadeDelete: true)
                .ForeignKey("dbo.Workflows", t => t.TargetWorkflowId)
                .ForeignKey("dbo.Forms", t => t.Form_InstanceId)
                .Index(t => t.FormVersionId)
                .Index(t => t.TargetWorkflowId)
                .Index(t => t.Form_InstanceId);
            // The composite key on RoutingRuleId and DepartmentId keeps a rule from listing the
            // same department twice. Only FormRoutingRule_Id gets a separate index here.
            CreateTable(
                "dbo.FormRoutingRuleDepartments",
                c => new
                {
                    RoutingRuleId = c.Guid(nullable: false),
                    DepartmentId = c.Guid(nullable: false),
                    FormRoutingRule_Id = c.Guid(),
                })
                .PrimaryKey(t => new { t.RoutingRuleId, t.DepartmentId })
                .ForeignKey("dbo.FormRoutingRules", t => t.RoutingRuleId, cascadeDelete: true)
                .ForeignKey("dbo.FormRoutingRules", t => t.FormRoutingRule_Id)
                .Index(t => t.FormRoutingRule_Id);
        }
        
        public override void Down()
        {
            DropFormRoutingRuleDepartmentsTable();
            DropFormRoutingRulesTable();
        }
        
        /// <summary>
        /// Mirrors the first CreateTable in Up: its three foreign keys, then its three indexes,
        /// then the table.
        /// </summary>
        private void DropFormRoutingRulesTable()
        {
            DropForeignKey("dbo.FormRoutingRules", "FormVersionId", "dbo.Forms");
            DropForeignKey("dbo.FormRoutingRules", "TargetWorkflowId", "dbo.Workflows");
            DropForeignKey("dbo.FormRoutingRules", "Form_InstanceId", "dbo.Forms");
            DropIndex("dbo.FormRoutingRules", new[] { "FormVersionId" });
            DropIndex("dbo.FormRoutingRules", new[] { "TargetWorkflowId" });
            DropIndex("dbo.FormRoutingRules", new[] { "Form_InstanceId" });
            DropTable("dbo.FormRoutingRules");
        }

        /// <summary>
        /// Drops both keys to FormRoutingRules but only one index, because Up indexed only
        /// FormRoutingRule_Id.
        /// </summary>
        private void DropFormRoutingRuleDepartmentsTable()
        {
            DropForeignKey("dbo.FormRoutingRuleDepartments", "RoutingRuleId", "dbo.FormRoutingRules");
            DropForeignKey("dbo.FormRoutingRuleDepartments", "FormRoutingRule_Id", "dbo.FormRoutingRules");
            DropIndex("dbo.FormRoutingRuleDepartments", new[] { "FormRoutingRule_Id" });
            DropTable("dbo.FormRoutingRuleDepartments");
        }
    }
}
