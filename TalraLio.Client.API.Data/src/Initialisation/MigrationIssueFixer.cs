/*
 * Checks whether two pending migrations were already covered by earlier upgrades of an existing
 * client database, and if so drops them from the pending list and writes their history rows
 * instead of running them. CouldMigrationsHaveIssues is a quick test for whether either migration
 * is pending. FixMigrationIssues then edits the pending list in place, using the applied list, and
 * AddValueToMigrationsTable records each skipped migration through MigrationHistoryHelper. Only a
 * ClientContext is handled.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using TalraLio.Client.API.Data.Entity;

namespace TalraLio.Client.API.Data.Initialisation
{
    [ExcludeFromCodeCoverage]
    internal static class MigrationIssueFixer
    {
        /// <summary>
        /// These names are compared exactly with the Id of each migration metadata type when the
        /// history row is written.
        /// </summary>
        private static string Upgrade_5_0_3_1_MigrationName = "201608030802223_PerformanceSessionId";
        private static string Upgrade_5_0_4_0_MigrationName = "201611091444133_Upgrade_5_0_4_0";
        private static string KaraokeUserSettings_MigrationName = "201610181516318_KaraokeUserSettings";
        private static string DefaultTaskRetention_MigrationName = "201610191516318_DefaultTaskRetention";

        /// <summary>
        /// Only these two migrations are known to conflict with earlier upgrades.
        /// </summary>
        public static bool CouldMigrationsHaveIssues(List<string> pendingMigrations)
        {
            return
                pendingMigrations.Contains(KaraokeUserSettings_MigrationName) ||
                pendingMigrations.Contains(DefaultTaskRetention_MigrationName);
        }

        /// <summary>
        /// Changes pendingMigrations in place. Any migration removed here is written to history
        /// instead of being run.
        /// </summary>
        public static void FixMigrationIssues(List<string> pendingMigrations, List<string> appliedMigrations, DbContext context)
        {
            var clientContext = context as ClientContext;

            if (clientContext == null)
            {
                return;
            }

            if (pendingMigrations.Contains(KaraokeUserSettings_MigrationName))
            {
                var applied = false;
                if (appliedMigrations.Contains(Upgrade_5_0_4_0_MigrationName))
                {
                    applied = true;
                }
                else if (appliedMigrations.Contains(Upgrade_5_0_3_1_MigrationName))
                {
                    // Same id that DefaultDatabaseSeeder gives the KaraokeAudioHighlight setting.
                    var karaokeAudioHighlight = new Guid("{E1231C95-E9AD-4F33-8824-1289B4D2F6FA}");
                    if (clientContext.UserSettings.Find(karaokeAudioHighlight) != null)
                    {
                        applied = true;
                    }
                }

                if (applied)
                {
                    pendingMigrations.Remove(KaraokeUserSettings_MigrationName);
                    AddValueToMigrationsTable(KaraokeUserSettings_MigrationName, clientContext);
                }
            }

            if (pendingMigrations.Contains(DefaultTaskRetention_MigrationName))
            {
                if (appliedMigrations.Contains(Upgrade_5_0_4_0_MigrationName))
                {
                    pendingMigrations.Remove(DefaultTaskRetention_MigrationName);
                    AddValueToMigrationsTable(DefaultTaskRetention_MigrationName, clientContext);
                }
            }
        }

        private static void AddValueToMigrationsTable(string migrationName, ClientContext context)
        {
            // GetCallingAssembly is this assembly here, because the only callers are in this
            // class.
            var allMigrationMetadata = MigrationHistoryHelper.GetMigrationMetadata(Assembly.GetCallingAssembly());
            var targetMigration = allMigrationMetadata.Where(x => x.Id == migrationName);

            // The history insert runs as raw commands on this connection, and the finally block
            // closes it even if the insert throws.
            context.Database.Connection.Open();
            try
            {
                MigrationHistoryHelper.PopulateMigrationHistory(context.Database.Connection, targetMigration);
                context.SaveChanges();
            }
            finally
            {
                context.Database.Connection.Close();
            }
        }
    }
}
