namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddDefaultWorkflowAndPriorityNameOnWorktype : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDefaultWorkflowAndPriorityNameOnWorktype));

        string IMigrationMetadata.Id
        {
            get { return "201911251032487_AddDefaultWorkflowAndPriorityNameOnWorktype"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            AddColumn("dbo.WorkType", "DefaultPriorityName", c => c.String());
            AddColumn("dbo.WorkType", "DefaultWorkflowName", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.WorkType", "DefaultWorkflowName");
            DropColumn("dbo.WorkType", "DefaultPriorityName");
        }
    }
}
