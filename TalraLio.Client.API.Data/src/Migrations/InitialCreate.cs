namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.AllowedFileTypes",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Extension = c.String(maxLength: 20),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.AuxFileData",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Length = c.Int(nullable: false),
                        Data = c.String(),
                        Name = c.String(),
                        Encrypted = c.Boolean(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ClientApplicationLicenceStates",
                c => new
                    {
                        ApplicationId = c.Int(nullable: false),
                        Valid = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ApplicationId);
            
            CreateTable(
                "dbo.UserColumnPreferences",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ColumnId = c.Int(nullable: false),
                        DisplayOrder = c.Int(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        SizeX = c.Int(nullable: false),
                        SizeY = c.Int(nullable: false),
                        FolderType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.FolderType });
            
            CreateTable(
                "dbo.GridColumns",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ControlType = c.Int(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        DisplayOrder = c.Int(nullable: false),
                        Mandatory = c.Int(nullable: false),
                        Editable = c.Int(nullable: false),
                        Locked = c.Boolean(nullable: false),
                        Width = c.Int(nullable: false),
                        Description = c.Guid(nullable: false),
                        Direction = c.Int(nullable: false),
                        Font = c.Int(nullable: false),
                        FolderType = c.Int(nullable: false),
                        Format = c.String(maxLength: 50),
                        Caption = c.String(maxLength: 50),
                        TooltipId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.FolderType })
                .ForeignKey("dbo.LanguagesText", t => t.Description)
                .ForeignKey("dbo.LanguagesText", t => t.Id)
                .ForeignKey("dbo.UserColumnPreferences", t => new { t.Id, t.FolderType })
                .Index(t => new { t.Id, t.FolderType })
                .Index(t => t.Description);
            
            CreateTable(
                "dbo.LanguagesText",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Text = c.String(maxLength: 2000),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.DataValues",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        SecondaryId = c.Int(nullable: false),
                        Timestamp = c.Guid(nullable: false),
                        Value = c.String(maxLength: 1024),
                        DataType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Files",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Path = c.String(maxLength: 512),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Folders",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Type = c.Guid(nullable: false),
                        Schema = c.String(maxLength: 50),
                        IsRoot = c.Boolean(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        UpdateType = c.Int(nullable: false),
                        RecordVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Tasks",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Description = c.String(maxLength: 512),
                        State = c.Guid(nullable: false),
                        StateCode = c.String(maxLength: 50),
                        StateChangedBy = c.Guid(),
                        StateTimestamp = c.DateTime(nullable: false),
                        EscalateTime = c.DateTime(),
                        WorkType = c.Guid(nullable: false),
                        Priority = c.Guid(nullable: false),
                        EscalateIconId = c.Guid(nullable: false),
                        WorkflowId = c.Guid(nullable: false),
                        ResponsibilityId = c.Guid(),
                        ResponsibilityChangedAt = c.DateTime(),
                        UpdateType = c.Int(nullable: false),
                        RecordVersion = c.Int(nullable: false),
                        CreatedById = c.Guid(),
                        ExtReference1 = c.String(maxLength: 50),
                        ModifiedById = c.Guid(),
                        ModifiedByDate = c.DateTime(),
                        ExternalId = c.String(maxLength: 512),
                        ExtInteger1 = c.Int(nullable: false),
                        CustomType = c.Int(nullable: false),
                        DefaultIndex = c.Int(nullable: false),
                        ExternalFormId = c.Guid(),
                        HasFiles = c.Boolean(nullable: false),
                        CreatedByDate = c.DateTime(nullable: false),
                        Escalated = c.Boolean(nullable: false),
                        AccessLevel = c.Int(nullable: false),
                        ExtInteger2 = c.Int(nullable: false),
                        ExtInteger3 = c.Int(),
                        Timestamp = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Files", t => t.EscalateIconId)
                .ForeignKey("dbo.Priorities", t => t.Priority)
                .ForeignKey("dbo.Files", t => t.State, cascadeDelete: true)
                .Index(t => t.State)
                .Index(t => t.Priority)
                .Index(t => t.EscalateIconId)
                .Index(t => t.Timestamp, name: "TimestampIndex");
            
            CreateTable(
                "dbo.TaskCustomAttributes",
                c => new
                    {
                        TaskId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        Value = c.String(maxLength: 1024),
                    })
                .PrimaryKey(t => new { t.TaskId, t.Name })
                .ForeignKey("dbo.Tasks", t => t.TaskId, cascadeDelete: true)
                .Index(t => t.TaskId);
            
            CreateTable(
                "dbo.TaskFiles",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        TaskId = c.Guid(nullable: false),
                        AccessLevel = c.Int(nullable: false),
                        Name = c.String(maxLength: 512),
                        Version = c.Short(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        AuxFileData_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AuxFileData", t => t.AuxFileData_Id)
                .ForeignKey("dbo.Tasks", t => t.TaskId, cascadeDelete: true)
                .Index(t => t.TaskId)
                .Index(t => t.AuxFileData_Id);
            
            CreateTable(
                "dbo.Priorities",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        DescriptionId = c.Guid(nullable: false),
                        UnsetColourR = c.Int(nullable: false),
                        UnsetColourG = c.Int(nullable: false),
                        Colour = c.Guid(nullable: false),
                        Crit = c.Boolean(nullable: false),
                        Urg = c.Boolean(nullable: false),
                        AlertLevel = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LanguagesText", t => t.DescriptionId, cascadeDelete: true)
                .ForeignKey("dbo.LanguagesText", t => t.Id)
                .Index(t => t.Id)
                .Index(t => t.DescriptionId);
            
            CreateTable(
                "dbo.FormControls",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ContainerId = c.Guid(nullable: false),
                        ParentId = c.Guid(),
                        Type = c.String(),
                        TabIndex = c.Int(nullable: false),
                        UpdatableValue = c.Int(nullable: false),
                        UpdatableValueProperty = c.String(maxLength: 1024),
                        CheckFolderExistence = c.Boolean(nullable: false),
                        ValidationType = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FormControlContainers", t => t.ContainerId, cascadeDelete: true)
                .Index(t => t.ContainerId);
            
            CreateTable(
                "dbo.FormControlContainers",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        SectionId = c.Guid(nullable: false),
                        Type = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FormSections", t => t.SectionId, cascadeDelete: true)
                .Index(t => t.SectionId);
            
            CreateTable(
                "dbo.ControlContainerProperties",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ContainerId = c.Guid(nullable: false),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FormControlContainers", t => t.ContainerId, cascadeDelete: true)
                .Index(t => t.ContainerId);
            
            CreateTable(
                "dbo.FormPages",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        InstanceId = c.Guid(nullable: false),
                        Guid = c.String(),
                        Index = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Forms", t => t.InstanceId, cascadeDelete: true)
                .Index(t => t.InstanceId);
            
            CreateTable(
                "dbo.Forms",
                c => new
                    {
                        InstanceId = c.Guid(nullable: false),
                        FormTypeId = c.Guid(nullable: false),
                        RecordVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.InstanceId);
            
            CreateTable(
                "dbo.FormSections",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        PageId = c.Guid(nullable: false),
                        Guid = c.String(),
                        Index = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.FormPages", t => t.PageId, cascadeDelete: true)
                .Index(t => t.PageId);
            
            CreateTable(
                "dbo.GraphItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ReportId = c.Guid(nullable: false),
                        ReportTextControlType = c.String(),
                        ReportControlIndex = c.Int(nullable: false),
                        GraphViewIndex = c.Int(nullable: false),
                        GraphView_Id = c.Guid(nullable: false),
                        GraphView_ReportId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.GraphViews", t => new { t.GraphView_Id, t.GraphView_ReportId }, cascadeDelete: true)
                .Index(t => new { t.GraphView_Id, t.GraphView_ReportId });
            
            CreateTable(
                "dbo.GraphKeyValues",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ReportId = c.Guid(nullable: false),
                        Key = c.String(),
                        KeyIndex = c.Int(nullable: false),
                        DataValueIndex = c.Int(nullable: false),
                        GraphItem_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.GraphItems", t => t.GraphItem_Id, cascadeDelete: true)
                .Index(t => t.GraphItem_Id);
            
            CreateTable(
                "dbo.SettingsGraphItems",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        SettingsId = c.Guid(nullable: false),
                        AvailableSeriesText = c.String(),
                        SeriesId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.GraphItems", t => t.Id)
                .Index(t => t.Id);
            
            CreateTable(
                "dbo.GraphViews",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ReportId = c.Guid(nullable: false),
                        Name = c.String(),
                        Xtype = c.Int(nullable: false),
                        X = c.Int(nullable: false),
                        Y = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.ReportId })
                .ForeignKey("dbo.ReportGraphs", t => t.ReportId, cascadeDelete: true)
                .Index(t => t.ReportId);
            
            CreateTable(
                "dbo.ReportGraphs",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ReportTextControlType = c.String(),
                        ReportControlIndex = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SiteData",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Data = c.Binary(),
                        Cache = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SyncData",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Timestamp = c.Long(nullable: false),
                        LastSync = c.DateTime(),
                        LastModified = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.UISettings",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        MinimiseToTray = c.Int(nullable: false),
                        MaximiseOnLaunch = c.Int(nullable: false),
                        SaveSizeOnClose = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.UserData",
                c => new
                    {
                        AccessToken = c.String(nullable: false, maxLength: 128),
                        UserName = c.String(),
                        UserId = c.Guid(nullable: false),
                        LastLoginBy = c.Guid(),
                        LinkedUserId = c.Int(nullable: false),
                        WorkTypeCount = c.Guid(nullable: false),
                        WorkflowCount = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.UserId);
            
            CreateTable(
                "dbo.UserRights",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.User",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        LinkedId = c.Guid(nullable: false),
                        FullName = c.String(),
                        Email = c.String(),
                        Username = c.String(),
                        Initials = c.String(),
                        LinkedUserId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Workflows",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        SiteId = c.String(maxLength: 10),
                        Name = c.String(maxLength: 1024),
                        Username = c.String(maxLength: 50),
                        UserId = c.Guid(nullable: false),
                        UserType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.WorkflowSteps",
                c => new
                    {
                        WorkflowId = c.Guid(nullable: false),
                        StepId = c.Guid(nullable: false),
                        HasBeenViewed = c.Boolean(nullable: false),
                        TextId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.WorkflowId, t.StepId })
                .ForeignKey("dbo.LanguagesText", t => t.TextId, cascadeDelete: true)
                .ForeignKey("dbo.Workflows", t => t.WorkflowId, cascadeDelete: true)
                .Index(t => t.WorkflowId)
                .Index(t => t.TextId);
            
            CreateTable(
                "dbo.WorkflowStepStates",
                c => new
                    {
                        WorkflowId = c.Guid(nullable: false),
                        StepId = c.Guid(nullable: false),
                        StateId = c.Guid(nullable: false),
                        OriginalIndex = c.Int(nullable: false),
                        TextId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.WorkflowId, t.StepId, t.StateId })
                .ForeignKey("dbo.LanguagesText", t => t.TextId, cascadeDelete: true)
                .ForeignKey("dbo.Workflows", t => t.WorkflowId, cascadeDelete: true)
                .ForeignKey("dbo.WorkflowSteps", t => new { t.WorkflowId, t.StepId })
                .Index(t => new { t.WorkflowId, t.StepId })
                .Index(t => t.TextId);
            
            CreateTable(
                "dbo.WorkType",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Description = c.String(),
                        WorkflowId = c.Guid(nullable: false),
                        StepId = c.Guid(nullable: false),
                        StateId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.FolderObjects",
                c => new
                    {
                        FolderId = c.Guid(nullable: false),
                        ObjectId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FolderId, t.ObjectId })
                .ForeignKey("dbo.Folders", t => t.FolderId, cascadeDelete: true)
                .ForeignKey("dbo.Tasks", t => t.ObjectId, cascadeDelete: true)
                .Index(t => t.FolderId)
                .Index(t => t.ObjectId);
            
            CreateTable(
                "dbo.UserWorkflows",
                c => new
                    {
                        UserId = c.Guid(nullable: false),
                        WorkflowId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserId, t.WorkflowId })
                .ForeignKey("dbo.User", t => t.UserId, cascadeDelete: true)
                .ForeignKey("dbo.Workflows", t => t.WorkflowId, cascadeDelete: true)
                .Index(t => t.UserId)
                .Index(t => t.WorkflowId);
            
            CreateTable(
                "dbo.UserWorkTypes",
                c => new
                    {
                        UserId = c.Guid(nullable: false),
                        WorkTypeId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserId, t.WorkTypeId })
                .ForeignKey("dbo.User", t => t.UserId, cascadeDelete: true)
                .ForeignKey("dbo.WorkType", t => t.WorkTypeId, cascadeDelete: true)
                .Index(t => t.UserId)
                .Index(t => t.WorkTypeId);
            
        }
    }
}
