/*
 * Entity Framework 6 code-first migration that reverses the initial schema and supplies the
 * metadata Entity Framework uses to track it. Down removes foreign keys first, then indexes, then
 * tables, so that no drop is blocked by a constraint still pointing at it. The metadata members
 * give the migration's id, no source model and a target model snapshot read from the resources
 * paired with this class.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Built from the class type, so it reads the resources named after InitialCreate's full
        /// type name in this assembly; only the Target getter uses it.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(InitialCreate));
        
        /// <summary>
        /// Undoes the schema in three stages: foreign keys, then indexes, then tables. All stages
        /// must stay in this order. SQL Server refuses to drop a table that a live foreign key
        /// still references, such as Tasks while TaskFiles.TaskId points at it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.UserWorkTypes", "WorkTypeId", "dbo.WorkType");
            DropForeignKey("dbo.UserWorkTypes", "UserId", "dbo.User");
            DropForeignKey("dbo.UserWorkflows", "WorkflowId", "dbo.Workflows");
            DropForeignKey("dbo.UserWorkflows", "UserId", "dbo.User");
            // A composite key: both columns together reference the WorkflowSteps key. Both must be
            // named in the same order they were created with.
            DropForeignKey("dbo.WorkflowStepStates", new[] { "WorkflowId", "StepId" }, "dbo.WorkflowSteps");
            DropForeignKey("dbo.WorkflowStepStates", "WorkflowId", "dbo.Workflows");
            DropForeignKey("dbo.WorkflowStepStates", "TextId", "dbo.LanguagesText");
            DropForeignKey("dbo.WorkflowSteps", "WorkflowId", "dbo.Workflows");
            DropForeignKey("dbo.WorkflowSteps", "TextId", "dbo.LanguagesText");
            DropForeignKey("dbo.GraphViews", "ReportId", "dbo.ReportGraphs");
            DropForeignKey("dbo.GraphItems", new[] { "GraphView_Id", "GraphView_ReportId" }, "dbo.GraphViews");
            DropForeignKey("dbo.SettingsGraphItems", "Id", "dbo.GraphItems");
            DropForeignKey("dbo.GraphKeyValues", "GraphItem_Id", "dbo.GraphItems");
            DropForeignKey("dbo.FormSections", "PageId", "dbo.FormPages");
            DropForeignKey("dbo.FormControlContainers", "SectionId", "dbo.FormSections");
            DropForeignKey("dbo.FormPages", "InstanceId", "dbo.Forms");
            DropForeignKey("dbo.ControlContainerProperties", "ContainerId", "dbo.FormControlContainers");
            DropForeignKey("dbo.FormControls", "ContainerId", "dbo.FormControlContainers");
            DropForeignKey("dbo.FolderObjects", "ObjectId", "dbo.Tasks");
            DropForeignKey("dbo.FolderObjects", "FolderId", "dbo.Folders");
            // Tasks has two separate foreign keys into Files, State here and EscalateIconId below.
            // Both must be gone before Files can be dropped.
            DropForeignKey("dbo.Tasks", "State", "dbo.Files");
            DropForeignKey("dbo.Tasks", "Priority", "dbo.Priorities");
            // Priorities.Id is itself a foreign key into LanguagesText, so the table's key column
            // is also a reference.
            DropForeignKey("dbo.Priorities", "Id", "dbo.LanguagesText");
            DropForeignKey("dbo.Priorities", "DescriptionId", "dbo.LanguagesText");
            DropForeignKey("dbo.TaskFiles", "TaskId", "dbo.Tasks");
            DropForeignKey("dbo.TaskFiles", "AuxFileData_Id", "dbo.AuxFileData");
            DropForeignKey("dbo.Tasks", "EscalateIconId", "dbo.Files");
            DropForeignKey("dbo.TaskCustomAttributes", "TaskId", "dbo.Tasks");
            DropForeignKey("dbo.GridColumns", new[] { "Id", "FolderType" }, "dbo.UserColumnPreferences");
            DropForeignKey("dbo.GridColumns", "Id", "dbo.LanguagesText");
            DropForeignKey("dbo.GridColumns", "Description", "dbo.LanguagesText");
            // With the foreign keys gone, the indexes that supported them can be dropped one by
            // one. Each is identified by its table and column list.
            DropIndex("dbo.UserWorkTypes", new[] { "WorkTypeId" });
            DropIndex("dbo.UserWorkTypes", new[] { "UserId" });
            DropIndex("dbo.UserWorkflows", new[] { "WorkflowId" });
            DropIndex("dbo.UserWorkflows", new[] { "UserId" });
            DropIndex("dbo.FolderObjects", new[] { "ObjectId" });
            DropIndex("dbo.FolderObjects", new[] { "FolderId" });
            DropIndex("dbo.WorkflowStepStates", new[] { "TextId" });
            DropIndex("dbo.WorkflowStepStates", new[] { "WorkflowId", "StepId" });
            DropIndex("dbo.WorkflowSteps", new[] { "TextId" });
            DropIndex("dbo.WorkflowSteps", new[] { "WorkflowId" });
            DropIndex("dbo.GraphViews", new[] { "ReportId" });
            DropIndex("dbo.SettingsGraphItems", new[] { "Id" });
            DropIndex("dbo.GraphKeyValues", new[] { "GraphItem_Id" });
            DropIndex("dbo.GraphItems", new[] { "GraphView_Id", "GraphView_ReportId" });
            DropIndex("dbo.FormSections", new[] { "PageId" });
            DropIndex("dbo.FormPages", new[] { "InstanceId" });
            DropIndex("dbo.ControlContainerProperties", new[] { "ContainerId" });
            DropIndex("dbo.FormControlContainers", new[] { "SectionId" });
            DropIndex("dbo.FormControls", new[] { "ContainerId" });
            DropIndex("dbo.Priorities", new[] { "DescriptionId" });
            DropIndex("dbo.Priorities", new[] { "Id" });
            DropIndex("dbo.TaskFiles", new[] { "AuxFileData_Id" });
            DropIndex("dbo.TaskFiles", new[] { "TaskId" });
            DropIndex("dbo.TaskCustomAttributes", new[] { "TaskId" });
            // This index is dropped by its name rather than by a column list, so the name must
            // match the one it was created with.
            DropIndex("dbo.Tasks", "TimestampIndex");
            DropIndex("dbo.Tasks", new[] { "EscalateIconId" });
            DropIndex("dbo.Tasks", new[] { "Priority" });
            DropIndex("dbo.Tasks", new[] { "State" });
            DropIndex("dbo.GridColumns", new[] { "Description" });
            DropIndex("dbo.GridColumns", new[] { "Id", "FolderType" });
            // Tables that reference others go first, for example UserWorkTypes before WorkType and
            // User. Where a parent appears earlier, as LanguagesText before GridColumns, the
            // foreign keys removed above have already lifted the constraint.
            DropTable("dbo.UserWorkTypes");
            DropTable("dbo.UserWorkflows");
            DropTable("dbo.FolderObjects");
            DropTable("dbo.WorkType");
            DropTable("dbo.WorkflowStepStates");
            DropTable("dbo.WorkflowSteps");
            DropTable("dbo.Workflows");
            DropTable("dbo.User");
            DropTable("dbo.UserRights");
            DropTable("dbo.UserData");
            DropTable("dbo.UISettings");
            DropTable("dbo.SyncData");
            DropTable("dbo.SiteData");
            DropTable("dbo.ReportGraphs");
            DropTable("dbo.GraphViews");
            DropTable("dbo.SettingsGraphItems");
            DropTable("dbo.GraphKeyValues");
            DropTable("dbo.GraphItems");
            DropTable("dbo.FormSections");
            DropTable("dbo.Forms");
            DropTable("dbo.FormPages");
            DropTable("dbo.ControlContainerProperties");
            DropTable("dbo.FormControlContainers");
            DropTable("dbo.FormControls");
            DropTable("dbo.Priorities");
            DropTable("dbo.TaskFiles");
            DropTable("dbo.TaskCustomAttributes");
            DropTable("dbo.Tasks");
            DropTable("dbo.Folders");
            DropTable("dbo.Files");
            DropTable("dbo.DataValues");
            DropTable("dbo.LanguagesText");
            DropTable("dbo.GridColumns");
            DropTable("dbo.UserColumnPreferences");
            DropTable("dbo.ClientApplicationLicenceStates");
            DropTable("dbo.AuxFileData");
            DropTable("dbo.AllowedFileTypes");
        }

        /// <summary>
        /// Entity Framework compares this value with the ids recorded in its migrations history
        /// table to decide whether this migration has already been applied. Changing it makes an
        /// applied database look unmigrated.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201505151435585_InitialCreate"; }
        }

        /// <summary>
        /// Returns null, so no source model snapshot is supplied with this migration.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        /// <summary>
        /// Reads the serialized target model from the "Target" entry of this class's resources. If
        /// that entry is renamed or removed, the lookup no longer finds it.
        /// </summary>
        string IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }
    }
}
