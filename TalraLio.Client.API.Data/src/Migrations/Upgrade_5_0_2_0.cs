using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace TalraLio.Client.API.Data.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class Upgrade_5_0_2_0 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Tasks", "ReferenceId", c => c.Int(nullable: false));
            AddColumn("dbo.Forms", "LockedBy", c => c.Guid());
            AddColumn("dbo.Forms", "LockedByName", c => c.String(maxLength: 50));
            CreateTable(
                "dbo.UserData2",
                c => new
                    {
                        UserId = c.String(nullable: false, maxLength: 128),
                        Password = c.String(),
                        UserGuid = c.Guid(nullable: false),
                        CompanyGuid = c.Guid(),
                        Locale = c.Int(nullable: false),
                        SaltGuid = c.Guid(nullable: false),
                        FailedLocalLoginAttempts = c.Int(nullable: false),
                        ClientInstanceId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.UserId);
            Guid clientInstanceId = Guid.NewGuid();
            Sql($"INSERT INTO UserData2 (UserId, Password, UserGuid, CompanyGuid, Locale, SaltGuid,FailedLocalLoginAttempts, ClientInstanceId)" +
                $"SELECT UserId, Password, UserGuid, CompanyGuid, Locale, SaltGuid,FailedLocalLoginAttempts, '{clientInstanceId}' FROM UserData");
            DropTable("dbo.UserData");
            RenameTable(name: "UserData2", newName: "UserData");

            CreateTable(
                "dbo.UserActivity",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        WorkerId = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        ClientInstanceId = c.Int(nullable: false),
                        Timestamp = c.DateTimeOffset(nullable: false),
                        Type = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            Guid userSettingsId = Guid.NewGuid();

            Sql($"INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                $"VALUES ('{userSettingsId}', 'EnableSpellCheck', 'true', 6)");
            
            AddColumn("dbo.Tasks", "StepTextId", c => c.Guid(nullable: true));

            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "ReferenceId");
            DropColumn("dbo.Forms", "LockedByName");
            DropColumn("dbo.Forms", "LockedBy");
            DropColumn("dbo.UserData", "ClientInstanceId");
            DropTable("dbo.UserActivity");
            Sql("DELETE FROM UserSettings WHERE SettingKey = 'EnableSpellCheck'");
            
            DropColumn("dbo.Tasks", "StepTextId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201605101234567_Upgrade_5_0_2_0"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(Upgrade_5_0_2_0));
    }
}
