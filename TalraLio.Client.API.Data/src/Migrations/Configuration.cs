/*
 * Sets up code-based migrations for ClientContext on SQLite: schema changes come only from
 * explicit migration classes, and the SQL is produced by the Devart SQLite generator.
 */
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Initialisation;
using Devart.Data.SQLite.Entity.Migrations;
using System.Data.Entity.Migrations;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Data.Migrations
{
    [ExcludeFromCodeCoverage]
    internal sealed class Configuration : DbMigrationsConfiguration<TalraLio.Client.API.Data.Entity.ClientContext>
    {
        public Configuration()
        {
            // With automatic migrations off, any model change needs its own DbMigration class.
            AutomaticMigrationsEnabled = false;

            // Registered under the SQLite provider's invariant name so that operations such as
            // AddColumn and CreateTable become SQLite statements.
            SetSqlGenerator(SQLiteConnectionInfo.InvariantName, new SQLiteEntityMigrationSqlGenerator());
        }

        protected override void Seed(TalraLio.Client.API.Data.Entity.ClientContext context)
        {
            DefaultDatabaseSeeder.Seed(context);
        }
    }
}
