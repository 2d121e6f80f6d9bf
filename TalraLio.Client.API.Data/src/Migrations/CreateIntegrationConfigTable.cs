namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class CreateIntegrationConfigTable : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateIntegrationConfigTable));
        
        string IMigrationMetadata.Id {
            get { return "201906211043204_CreateIntegrationConfigTable"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return this.Resources.GetString("Target"); }
        }
        
        public override void Up() {
            this.CreateTable("dbo.IntegrationConfiguration", table => new {
                        IntegrationId = table.Guid(nullable: false),
                        ConfigSettings = table.String(),
                    }).PrimaryKey(t => t.IntegrationId);
        }

        public override void Down() {
            this.DropTable("dbo.IntegrationConfiguration");
        }
    }
}
