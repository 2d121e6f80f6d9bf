/*
 * Adds a nullable ShortText column to DeadlineState that references LanguagesText by Id, with an
 * index on it; Down removes these in reverse order.
 */
namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddShortNameToDeadlineState : DbMigration, IMigrationMetadata {
        public override void Up()
        {
            AddColumn("dbo.DeadlineState", "ShortText", c => c.Guid());
            CreateIndex("dbo.DeadlineState", "ShortText");
            // The column must exist before the foreign key can reference it.
            AddForeignKey("dbo.DeadlineState", "ShortText", "dbo.LanguagesText", "Id");
        }
        
        public override void Down()
        {
            // The foreign key goes first, since the column it covers cannot be dropped while the
            // constraint still uses it.
            DropForeignKey("dbo.DeadlineState", "ShortText", "dbo.LanguagesText");
            DropIndex("dbo.DeadlineState", new[] { "ShortText" });
            DropColumn("dbo.DeadlineState", "ShortText");
        }
    }
}
