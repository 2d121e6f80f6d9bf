/*
 * Adds a nullable boolean MergeActioned column to the Tasks table, and Down drops it again.
 */
namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddMergeActionedToTask : DbMigration, IMigrationMetadata {
        public override void Up()
        {
            // c.Boolean() without nullable: false makes the column nullable, so existing rows hold
            // null.
            AddColumn("dbo.Tasks", "MergeActioned", c => c.Boolean());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tasks", "MergeActioned");
        }
    }
}
