/*
 * Reads the migration classes compiled into an assembly and writes matching rows straight into the
 * EF __MigrationHistory table through an open SQLite connection. GetMigrationMetadata supplies the
 * migrations in id order, DeleteAllMigrationHistory empties the table, and
 * PopulateMigrationHistory inserts one row per migration. The table then lists every migration as
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations.Infrastructure;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Devart.Data.SQLite;

namespace TalraLio.Client.API.Data.Initialisation
{
    [ExcludeFromCodeCoverage]
    internal static class MigrationHistoryHelper
    {
        /// <summary>
        /// The product version recorded in each history row, read once from the file version of the
        /// Entity Framework assembly.
        /// </summary>
        private static readonly string EntityProductVersion = FileVersionInfo.GetVersionInfo(typeof(System.Data.Entity.Migrations.History.HistoryContext).Assembly.Location).ProductVersion;

        public static IEnumerable<IMigrationMetadata> GetMigrationMetadata(Assembly migrationsAssembly)
        {
            var allMetadataTypes = migrationsAssembly.GetTypes().Where(t => typeof(IMigrationMetadata).IsAssignableFrom(t));

            var migrationMetadata = new List<IMigrationMetadata>();

            // Each concrete type is created with its parameterless constructor. EF migration ids
            // begin with a timestamp, so ordering by Id puts the rows in creation order.
            foreach (var concreteType in allMetadataTypes.Where(x => !x.IsInterface))
            {
                migrationMetadata.Add((IMigrationMetadata)Activator.CreateInstance(concreteType));
            }

            return migrationMetadata.OrderBy(m => m.Id);
        }

        public static void DeleteAllMigrationHistory(IDbConnection dbConnection)
        {
            using (var command = dbConnection.CreateCommand())
            {
                command.CommandText = "DELETE FROM __MigrationHistory";
                command.CommandType = CommandType.Text;
                command.ExecuteNonQuery();
            }
        }

        public static void PopulateMigrationHistory(IDbConnection dbConnection, IEnumerable<IMigrationMetadata> migrationMetadata)
        {
            using (var comm = dbConnection.CreateCommand())
            {
                comm.CommandText = "INSERT INTO __MigrationHistory (MigrationId, ContextKey, Model, ProductVersion) VALUES (@migration_id, @context_key, @model, @product_version)";
                comm.CommandType = CommandType.Text;
                comm.Parameters.Add(new SQLiteParameter("@migration_id", System.Data.SqlDbType.Text));
                comm.Parameters.Add(new SQLiteParameter("@context_key", System.Data.SqlDbType.Text));
                comm.Parameters.Add(new SQLiteParameter("@model", System.Data.SqlDbType.VarBinary));
                comm.Parameters.Add(new SQLiteParameter("@product_version", System.Data.SqlDbType.Text));

                // One prepared command is reused for all rows, and only the parameter values
                // change per migration. AddHistoryParams sets them by position, so the order of
                // the Add calls here must match its indexes 0 to 3.
                comm.Prepare();

                foreach (var migration in migrationMetadata)
                {
                    AddHistoryParams(migration, comm);
                    comm.ExecuteNonQuery();
                }
            }
        }

        private static void AddHistoryParams(IMigrationMetadata migrationMetadatum, IDbCommand comm)
        {
            // The Target model is base64 text, and its decoded bytes go in the Model column. The
            // context key is set to the configuration class's full type name, which EF uses by
            // default to match history rows to that configuration.
            var bytes = Convert.FromBase64String(migrationMetadatum.Target);

            ((IDbDataParameter)comm.Parameters[0]).Value = migrationMetadatum.Id;
            ((IDbDataParameter)comm.Parameters[1]).Value = "TalraLio.Client.API.Data.Migrations.Configuration";
            ((IDbDataParameter)comm.Parameters[2]).Value = bytes;
            ((IDbDataParameter)comm.Parameters[3]).Value = EntityProductVersion;
        }
    }
}
