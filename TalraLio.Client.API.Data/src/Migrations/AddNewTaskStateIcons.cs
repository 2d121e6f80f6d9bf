/*
 * Seeds two icon rows into Files with fixed Ids, which Down then uses to delete exactly those
 * rows.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddNewTaskStateIcons : DbMigration
    {
        public override void Up()
        {
            // The doubled backslash is a C# escape, so the stored path contains a single
            // backslash.
            Sql("INSERT INTO Files (Id, Path) VALUES ('9f5de407-24a2-418a-b24f-eacfd4dcf137', 'Icons\\AwaitingSplit-16x16.png')");
            Sql("INSERT INTO Files (Id, Path) VALUES ('f074adaf-a660-4de2-ad1e-e3f714639a57', 'Icons\\FailedSplit-16x16.png')");
        }
        
        public override void Down()
        {
            Sql("DELETE FROM Files WHERE Id='9f5de407-24a2-418a-b24f-eacfd4dcf137'");
            Sql("DELETE FROM Files WHERE Id='f074adaf-a660-4de2-ad1e-e3f714639a57'");
        }
    }
}
