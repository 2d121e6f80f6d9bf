/*
 * Database initialiser that creates and seeds a missing database, or else brings an existing one
 * up to date by scripting and running its pending migrations. Seed is empty here, and subclasses
 * such as DatabaseInitialiser override it.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations.Infrastructure;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.API.Data.Initialisation;
using Devart.Data.SQLite.Entity.Migrations;

namespace TalraLio.Client.API.Data.Migrations
{
    [ExcludeFromCodeCoverage]
    internal class CreateOrMigrateDatabaseInitialiser<TContext, TConfiguration> : CreateDatabaseIfNotExists<TContext>, IDatabaseInitializer<TContext>
        where TContext : DbContext
        where TConfiguration : System.Data.Entity.Migrations.DbMigrationsConfiguration<TContext>, new()
    {
        private readonly System.Data.Entity.Migrations.DbMigrationsConfiguration _configuration;
        public CreateOrMigrateDatabaseInitialiser()
        {
            _configuration = new TConfiguration();
        }
        public CreateOrMigrateDatabaseInitialiser(string connection)
        {
            var ccfg = new TConfiguration();
            // Points the migrations configuration at the given connection string with the Devart
            // SQLite provider. The parameterless constructor keeps the configuration's own target.
            ccfg.TargetDatabase = new System.Data.Entity.Infrastructure.DbConnectionInfo(connection, SQLiteConnectionInfo.InvariantName);
            _configuration = ccfg;
        }

        void IDatabaseInitializer<TContext>.InitializeDatabase(TContext context)
        {
            // A new database is seeded and is not migrated in this call.
            if (!context.Database.Exists())
            {
                context.Database.Create();
                Seed(context);
                return;
            }

            var migrator = new System.Data.Entity.Migrations.DbMigrator(_configuration);
            var pendingMigrationIds = migrator.GetPendingMigrations().ToList();
            if (pendingMigrationIds.Any())
            {
                // Some pending migration sets are first passed, together with the applied ids, to
                // MigrationIssueFixer, which works on the context before the update script is
                // built.
                if (MigrationIssueFixer.CouldMigrationsHaveIssues(pendingMigrationIds))
                {
                    var appliedMigrationIds = migrator.GetDatabaseMigrations().ToList();
                    MigrationIssueFixer.FixMigrationIssues(pendingMigrationIds, appliedMigrationIds, context);
                }
                // A null source scripts from the database's current migration up to the last
                // pending one. The whole script runs as a single SQL command.
                string script = new MigratorScriptingDecorator(migrator).ScriptUpdate(null, pendingMigrationIds.Last());
                if (!string.IsNullOrEmpty(script))
                {
                    context.Database.ExecuteSqlCommand(script);
                }
            }
        }

        protected override void Seed(TContext context)
        {
        }
    }
}
