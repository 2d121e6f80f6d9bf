namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "ApiVersions",
                c => new
                {
                    ApiVersionId = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.ApiVersionId);
            
            CreateTable(
                "ApiPoints",
                c => new
                {
                    ApiPointId = c.Guid(nullable: false),
                    ApiVersionId = c.Int(nullable: false),
                    PointId = c.Int(nullable: false),
                    TerminalId = c.Boolean(false),
                    ApiTypeId = c.Int(nullable: false),
                    PointTypeId = c.Int(nullable: false),
                    DataId = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.ApiPointId)
                .ForeignKey("ApiVersions", t => t.ApiVersionId, cascadeDelete: true)
                .Index(t => t.ApiVersionId);
            
            CreateTable(
                "Nodes",
                c => new
                {
                    NodeId = c.Guid(nullable: false),
                    TypeId = c.Int(nullable: false),
                    Confirmed = c.Boolean(nullable: false),
                    DisplayId = c.Int(nullable: false),
                    ApiTypeId = c.Int(nullable: false),
                    PointTypeId = c.Int(nullable: false),
                    IsCache = c.Boolean(nullable: false),
                    DataId = c.Int(nullable: false),
                    DictionaryId = c.Guid(nullable: false),
                    StateId = c.Int(nullable: false),
                    StatusId = c.Int(nullable: false),
                    PointId = c.Int(nullable: false),
                    Name = c.String(maxLength: 50),
                    ScenarioId = c.String(maxLength: 50),
                    ParentId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.NodeId)
                .ForeignKey("Nodes", t => t.ParentId)
                .Index(t => t.ParentId);
            
            CreateTable(
                "Dictionaries",
                c => new
                {
                    DictionaryId = c.Guid(nullable: false),
                    Comments = c.String(maxLength: 2000),
                })
                .PrimaryKey(t => t.DictionaryId);
            
            CreateTable(
                "Databases",
                c => new
                {
                    Name = c.String(nullable: false, maxLength: 128),
                    ApiVersionId = c.Int(nullable: false),
                    DatabaseId = c.Guid(nullable: false),
                    Path = c.String(maxLength: 1024),
                    State = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.DatabaseId);
            
            CreateTable(
                "Statuses",
                c => new
                {
                    StatusId = c.Guid(nullable: false),
                    Path = c.String(maxLength: 512),
                })
                .PrimaryKey(t => t.StatusId);
            
            CreateTable(
                "Namecodes",
                c => new
                {
                    NameCodeId = c.Guid(nullable: false),
                    TheCode = c.Guid(nullable: false),
                    TheTable = c.String(maxLength: 50),
                    TerminalId = c.Boolean(nullable: false),
                    Confirmed = c.Boolean(nullable: false),
                    DataId = c.Int(nullable: false),
                    TypeId = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.NameCodeId);
            
            CreateTable(
                "Rights",
                c => new
                {
                    RightId = c.Guid(nullable: false),
                    PointId = c.Int(nullable: false),
                    UserId = c.Guid(nullable: false),
                    RightValue = c.Int(nullable: false),
                    ParentRightId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.RightId);
            
            CreateTable(
                "Cells",
                c => new
                {
                    CellId = c.Guid(nullable: false),
                    PageId = c.Guid(nullable: false),
                    ColumnTypeId = c.Int(nullable: false),
                    ValueStamp = c.DateTime(),
                    Value = c.String(),
                })
                .PrimaryKey(t => t.CellId)
                .ForeignKey("Pages", t => t.PageId, cascadeDelete: true)
                .Index(t => t.PageId);
            
            CreateTable(
                "Pages",
                c => new
                {
                    PageId = c.Guid(nullable: false),
                    NodeId = c.Guid(nullable: false),
                    PageStamp = c.DateTime(),
                    Confirmed = c.Boolean(nullable: false),
                    IsCache = c.Boolean(nullable: false),
                    RawData = c.Binary(),
                })
                .PrimaryKey(t => t.PageId)
                .ForeignKey("Nodes", t => t.NodeId, cascadeDelete: true)
                .Index(t => t.NodeId);
            
            CreateTable(
                "Keys",
                c => new
                {
                    KeyId = c.Guid(nullable: false),
                    UserName = c.String(maxLength: 128),
                    Key = c.String(),
                })
                .PrimaryKey(t => t.KeyId);
            
            CreateTable(
                "Languages",
                c => new
                {
                    LanguageId = c.Guid(nullable: false),
                    Path = c.String(maxLength: 1024),
                    Description = c.String(),
                    Comments = c.String(),
                    DataId = c.Int(nullable: false),
                    TerminalId = c.Boolean(nullable: false),
                    DatabaseId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.LanguageId);
            
            CreateTable(
                "Properties",
                c => new
                {
                    PropertyId = c.Guid(nullable: false),
                    ApiPointId = c.Guid(nullable: false),
                    Name = c.String(maxLength: 128),
                    Value = c.String(),
                })
                .PrimaryKey(t => t.PropertyId)
                .ForeignKey("ApiPoints", t => t.ApiPointId, cascadeDelete: true)
                .Index(t => t.ApiPointId);
            
            CreateTable(
                "States",
                c => new
                {
                    StateId = c.Guid(nullable: false),
                    Path = c.String(maxLength: 1024),
                    Description = c.String(),
                    Comments = c.String(),
                    DataId = c.Int(nullable: false),
                    TerminalId = c.Boolean(nullable: false),
                    DatabaseId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.StateId);
            
            CreateTable(
                "UserGroupMemberships",
                c => new
                {
                    UserGroupMembershipId = c.Guid(nullable: false),
                    UserId = c.Guid(nullable: false),
                    GroupId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.UserGroupMembershipId);
        }
        
        public override void Down()
        {
            DropForeignKey("ApiPoints", "ApiVersionId", "ApiVersions");
            DropForeignKey("Properties", "ApiPointId", "ApiPoints");
            DropForeignKey("Pages", "NodeId", "Nodes");
            DropForeignKey("Nodes", "ParentId", "Nodes");
            DropForeignKey("Cells", "PageId", "Pages");
            DropIndex("ApiPoints", new[] { "ApiVersionId" });
            DropIndex("Properties", new[] { "ApiPointId" });
            DropIndex("Pages", new[] { "NodeId" });
            DropIndex("Nodes", new[] { "ParentId" });
            DropIndex("Cells", new[] { "PageId" });
            DropTable("UserGroupMemberships");
            DropTable("Statuses");
            DropTable("States");
            DropTable("Properties");
            DropTable("Namecodes");
            DropTable("Languages");
            DropTable("Keys");
            DropTable("Nodes");
            DropTable("Pages");
            DropTable("Cells");
            DropTable("Rights");
            DropTable("Databases");
            DropTable("Dictionaries");
            DropTable("ApiPoints");
            DropTable("ApiVersions");
        }
    }
}
