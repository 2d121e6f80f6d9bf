/*
 * Creates the dbo.Offices table keyed by a Guid Id, and drops it on rollback.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Office : DbMigration
    {
        public override void Up()
        {
            // Only Id and OfficeOldId are required; MainOfficeId and the text columns, which have
            // no length cap, accept null, and no foreign key or index is declared for
            // MainOfficeId.
            CreateTable(
                "dbo.Offices",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        MainOfficeId = c.Guid(),
                        OfficeName = c.String(),
                        OfficeAddress = c.String(),
                        OfficeLocation = c.String(),
                        OfficeRegulationOffice = c.String(),
                        OfficeOldId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Offices");
        }
    }
}
