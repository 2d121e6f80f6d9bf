using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace TalraLio.Client.API.Data.Migrations
{    
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
    }
}
