/*
 * Up rebuilds UserData without a FailedLocalLoginAttempts column: it creates UserData2 with the
 * kept columns, copies each row across, drops UserData and renames UserData2 into its place. Down
 * adds that column back to UserData.
 */
namespace TalraLio.Client.API.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class RemoveFailedLocalLoginAttempts : DbMigration, IMigrationMetadata {
        public override void Up()
        {
            // This column list decides which columns survive; any UserData column not named here
            // is lost.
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
                        ClientInstanceId = c.Guid(nullable: false),
                        UserType = c.Int(nullable: false),
                        Tokens = c.String(),
                    })
                .PrimaryKey(t => t.UserId);
            
            // This copy must run before DropTable, or the rows are gone; both column lists must
            // stay in the same order because INSERT ... SELECT maps columns by position.
            Sql("INSERT INTO UserData2 (UserId, Password, UserGuid, CompanyGuid, Locale, SaltGuid, ClientInstanceId, UserType, Tokens) SELECT UserId, Password, UserGuid, CompanyGuid, Locale, SaltGuid, ClientInstanceId, UserType, Tokens FROM UserData");
            DropTable("dbo.UserData");
            // The rename comes after the drop because the name UserData is taken until then.
            RenameTable(name: "dbo.UserData2", newName: "UserData");
        }
        
        public override void Down()
        {
            AddColumn("dbo.UserData", "FailedLocalLoginAttempts", c => c.Int(nullable: false));
        }
    }
}
