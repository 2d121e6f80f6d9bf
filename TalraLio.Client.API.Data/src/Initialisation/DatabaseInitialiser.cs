/*
 * Database initialiser that creates or migrates the client database through a connection string.
 * When it has just created the database, it fills it with the default seed data.
 */
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Migrations;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Data.Initialisation
{
    [ExcludeFromCodeCoverage]
    internal class DatabaseInitialiser : CreateOrMigrateDatabaseInitialiser<ClientContext, Migrations.Configuration>
    {
        public DatabaseInitialiser(string connectionString) : base(connectionString)
        {
        }

        protected override void Seed(ClientContext context)
        {
            DefaultDatabaseSeeder.Seed(context);
        }
    }
}
