/*
 * Up drops the UserActivity table, and Down recreates it with its former columns and Id as the
 * primary key.
 */
namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class RemoveUserActivity : DbMigration, IMigrationMetadata {
        public override void Up()
        {
            // Dropping the table discards all its rows.
            DropTable("dbo.UserActivity");
        }
        
        public override void Down()
        {
            // Only the schema comes back; rows removed by Up are not restored, so the table is
            // empty after a rollback.
            CreateTable(
                "dbo.UserActivity",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        UserGuid = c.Guid(nullable: false),
                        TenantId = c.Int(nullable: false),
                        CriterionId = c.Guid(nullable: false),
                        CriterionTypeId = c.Int(nullable: false),
                        Timestamp = c.DateTimeOffset(nullable: false),
                        TaskGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
    }
}
