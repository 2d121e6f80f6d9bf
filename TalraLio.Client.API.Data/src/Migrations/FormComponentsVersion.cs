namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class FormComponentsVersion : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.FormControls", "Version", c => c.Short(nullable: false, defaultValue: (short)1));
            AddColumn("dbo.FormControlContainers", "Version", c => c.Short(nullable: false, defaultValue: (short)1));
            AddColumn("dbo.FormPages", "Version", c => c.Short(nullable: false, defaultValue: (short)1));
            AddColumn("dbo.FormSections", "Version", c => c.Short(nullable: false, defaultValue: (short)1));
        }
        
        public override void Down()
        {
            DropColumn("dbo.FormSections", "Version");
            DropColumn("dbo.FormPages", "Version");
            DropColumn("dbo.FormControlContainers", "Version");
            DropColumn("dbo.FormControls", "Version");
        }

        string IMigrationMetadata.Id
        {
            get { return "201801170952367_FormComponentsVersion"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(FormComponentsVersion));
    }
}
