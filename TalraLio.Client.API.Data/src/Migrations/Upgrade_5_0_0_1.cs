namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class Upgrade_5_0_0_1 : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Upgrade_5_0_0_1));
        
        string IMigrationMetadata.Id {
            get { return "201512221034396_Upgrade_5_0_0_1"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            AddColumn("dbo.Forms", "FormName", c => c.String());
        }
        
        public override void Down() {
            DropColumn("dbo.Forms", "FormName");
        }
    }
}
