namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class Upgrade_5_0_0_0 : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Upgrade_5_0_0_0));
        
        string IMigrationMetadata.Id {
            get { return "201510161009222_Upgrade_5_0_0_0"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            CreateTable(
                "dbo.TaskFiles2",
                c => new {
                    Id = c.Guid(nullable: false),
                    TaskId = c.Guid(nullable: false),
                    Type = c.Int(nullable: false),
                    FilePath = c.String(maxLength: 512),
                    Version = c.Short(nullable: false),
                    LockState = c.Int(nullable: false),
                    LockingUserId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AuxFileData", t => t.Id)
                .ForeignKey("dbo.Tasks", t => t.TaskId, cascadeDelete: true)
                .Index(t => t.TaskId);
            
            Sql("INSERT INTO TaskFiles2 SELECT TaskFiles.Id, TaskFiles.TaskId, TaskFiles.Type, TaskFiles.FilePath, Version, 0, Tasks.Author FROM TaskFiles JOIN Tasks ON TaskFiles.TaskId = Tasks.Id WHERE IsModified = 0");
            Sql("INSERT INTO TaskFiles2 SELECT TaskFiles.Id, TaskFiles.TaskId, TaskFiles.Type, TaskFiles.FilePath, Version, 2, Tasks.Author FROM TaskFiles JOIN Tasks ON TaskFiles.TaskId = Tasks.Id WHERE IsModified = 1");
            DropTable("dbo.TaskFiles");
            RenameTable("TaskFiles2", "TaskFiles");

            CreateTable(
                "dbo.FolderNotificationSettings",
                c => new {
                    Id = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Folders", t => t.Id, cascadeDelete: true)
                .Index(t => t.Id);
            
            AddColumn("dbo.TaskFiles", "SourceId", c => c.Guid());
            DropTable("dbo.DataValues");
            CreateTable(
                "dbo.DataValues",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 256),
                        Type = c.Int(nullable: false),
                        SourceId = c.Guid(nullable: false),
                        Schema = c.String(maxLength: 1024),
                        Flags = c.Int(nullable: false),
                        DefaultValue = c.Boolean(nullable: false, defaultValue: false),
                        ParentId = c.String(nullable: true, maxLength: 256),
                    })
                .PrimaryKey(x => new {x.Id, x.SourceId, x.ParentId});
        }
        
        public override void Down() {
        }
    }
}
