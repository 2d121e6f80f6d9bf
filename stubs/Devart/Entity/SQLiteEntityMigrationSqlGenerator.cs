// Stand-in for Devart.Data.SQLite.Entity.Migrations.SQLiteEntityMigrationSqlGenerator and SQLiteConnectionInfo
// (Devart dotConnect for SQLite, EF6 migrations): turns Entity Framework migration operations into SQLite DDL.
// SQLite has no schemas ("dbo." is dropped), index names are database-wide (each is prefixed with its table),
// foreign keys can only be declared in CREATE TABLE (those added with a new table are folded into it; those
// added to or dropped from an existing table are left out), and ALTER COLUMN does not exist.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devart.Data.SQLite.Entity.Migrations
{
    public static class SQLiteConnectionInfo
    {
        public const string InvariantName = "Devart.Data.SQLite";
    }

    public class SQLiteEntityMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            var operations = migrationOperations.ToList();
            var createdTables = new HashSet<string>(operations.OfType<CreateTableOperation>().Select(o => Name(o.Name)), StringComparer.OrdinalIgnoreCase);
            var foldedKeys = operations.OfType<AddForeignKeyOperation>().Where(o => createdTables.Contains(Name(o.DependentTable))).ToList();

            var statements = new List<MigrationStatement>();
            foreach (var operation in operations)
            {
                var sql = Generate(operation, foldedKeys, providerManifestToken);
                if (sql != null)
                {
                    statements.Add(new MigrationStatement { Sql = sql.TrimEnd().TrimEnd(';') + ";", SuppressTransaction = false });
                }
            }

            return statements;
        }

        private string Generate(MigrationOperation operation, List<AddForeignKeyOperation> foldedKeys, string providerManifestToken)
        {
            switch (operation)
            {
                case CreateTableOperation o:
                    return CreateTable(o, foldedKeys.Where(k => string.Equals(Name(k.DependentTable), Name(o.Name), StringComparison.OrdinalIgnoreCase)));
                case AddForeignKeyOperation _:
                case DropForeignKeyOperation _:
                    return null;
                case DropTableOperation o:
                    return "DROP TABLE " + Quote(Name(o.Name));
                case RenameTableOperation o:
                    return "ALTER TABLE " + Quote(Name(o.Name)) + " RENAME TO " + Quote(Name(o.NewName));
                case AddColumnOperation o:
                    return "ALTER TABLE " + Quote(Name(o.Table)) + " ADD COLUMN " + ColumnDefinition(o.Column, true);
                case DropColumnOperation o:
                    return "ALTER TABLE " + Quote(Name(o.Table)) + " DROP COLUMN " + Quote(o.Name);
                case RenameColumnOperation o:
                    return "ALTER TABLE " + Quote(Name(o.Table)) + " RENAME COLUMN " + Quote(o.Name) + " TO " + Quote(o.NewName);
                case CreateIndexOperation o:
                    return "CREATE " + (o.IsUnique ? "UNIQUE " : string.Empty) + "INDEX " + Quote(IndexName(o.Table, o.Name)) + " ON " + Quote(Name(o.Table))
                        + " (" + string.Join(", ", o.Columns.Select(Quote)) + ")";
                case DropIndexOperation o:
                    return "DROP INDEX IF EXISTS " + Quote(IndexName(o.Table, o.Name));
                case SqlOperation o:
                    return o.Sql;
                case HistoryOperation o:
                    return string.Join(";" + Environment.NewLine, o.CommandTrees.Select(t => HistoryCommand(t, providerManifestToken)));
                default:
                    throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name + ".");
            }
        }

        private string CreateTable(CreateTableOperation operation, IEnumerable<AddForeignKeyOperation> foreignKeys)
        {
            var parts = new List<string>();
            var keyColumns = operation.PrimaryKey?.Columns ?? new List<string>();
            var identityKey = keyColumns.Count == 1
                ? operation.Columns.FirstOrDefault(c => c.Name == keyColumns[0] && c.IsIdentity && IsInteger(c.Type))
                : null;

            foreach (var column in operation.Columns)
            {
                parts.Add(column == identityKey
                    ? Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                    : ColumnDefinition(column, false));
            }

            if (keyColumns.Count > 0 && identityKey == null)
            {
                parts.Add("PRIMARY KEY (" + string.Join(", ", keyColumns.Select(Quote)) + ")");
            }

            foreach (var key in foreignKeys)
            {
                parts.Add("FOREIGN KEY (" + string.Join(", ", key.DependentColumns.Select(Quote)) + ") REFERENCES "
                    + Quote(Name(key.PrincipalTable)) + " (" + string.Join(", ", key.PrincipalColumns.Select(Quote)) + ")"
                    + (key.CascadeDelete ? " ON DELETE CASCADE" : string.Empty));
            }

            return "CREATE TABLE " + Quote(Name(operation.Name)) + " (" + Environment.NewLine + "  "
                + string.Join("," + Environment.NewLine + "  ", parts) + Environment.NewLine + ")";
        }

        /// <summary>
        /// A NOT NULL column added to an existing table needs a default (SQLite fills the existing rows with it):
        /// without one given, the CLR default of the column's type is used.
        /// </summary>
        private string ColumnDefinition(ColumnModel column, bool addingToExistingTable)
        {
            var sql = new StringBuilder(Quote(column.Name)).Append(' ').Append(StoreType(column));
            var nullable = column.IsNullable != false;
            if (!nullable)
            {
                sql.Append(" NOT NULL");
            }

            if (column.DefaultValueSql != null)
            {
                sql.Append(" DEFAULT (").Append(column.DefaultValueSql).Append(')');
            }
            else if (column.DefaultValue != null)
            {
                sql.Append(" DEFAULT ").Append(Literal(column.DefaultValue));
            }
            else if (!nullable && addingToExistingTable)
            {
                sql.Append(" DEFAULT ").Append(Literal(column.ClrDefaultValue));
            }

            return sql.ToString();
        }

        private static bool IsInteger(PrimitiveTypeKind type)
        {
            return type == PrimitiveTypeKind.Int16 || type == PrimitiveTypeKind.Int32 || type == PrimitiveTypeKind.Int64 || type == PrimitiveTypeKind.Byte;
        }

        private static string StoreType(ColumnModel column)
        {
            if (!string.IsNullOrEmpty(column.StoreType))
            {
                return column.StoreType;
            }

            switch (column.Type)
            {
                case PrimitiveTypeKind.Guid: return "uniqueidentifier";
                case PrimitiveTypeKind.Boolean: return "bit";
                case PrimitiveTypeKind.Byte: return "tinyint";
                case PrimitiveTypeKind.SByte: return "smallint";
                case PrimitiveTypeKind.Int16: return "smallint";
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Int64: return "bigint";
                case PrimitiveTypeKind.Single: return "real";
                case PrimitiveTypeKind.Double: return "float";
                case PrimitiveTypeKind.Decimal: return "decimal";
                case PrimitiveTypeKind.DateTime: return "datetime";
                case PrimitiveTypeKind.DateTimeOffset: return "datetimeoffset";
                case PrimitiveTypeKind.Time: return "time";
                case PrimitiveTypeKind.Binary: return "blob";
                case PrimitiveTypeKind.String:
                    return column.MaxLength.HasValue ? "nvarchar(" + column.MaxLength.Value.ToString(CultureInfo.InvariantCulture) + ")" : "text";
                default:
                    throw new NotSupportedException("SQLite migrations do not support columns of type " + column.Type + ".");
            }
        }

        /// <summary>
        /// The history rows EF writes are insert/delete command trees: their SQL comes from the provider services,
        /// with the parameter values written in as SQLite literals (a migration script is plain text).
        /// </summary>
        private static string HistoryCommand(System.Data.Entity.Core.Common.CommandTrees.DbModificationCommandTree tree, string providerManifestToken)
        {
            var services = SQLiteEntityProviderServices.Instance;
            var manifest = services.GetProviderManifest(providerManifestToken);
            var command = services.CreateCommandDefinition(manifest, tree).CreateCommand();
            var sql = command.CommandText;
            foreach (var parameter in command.Parameters.Cast<DbParameter>().OrderByDescending(p => p.ParameterName.Length))
            {
                sql = sql.Replace(parameter.ParameterName, Literal(parameter.Value));
            }

            return sql;
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case bool b:
                    return b ? "1" : "0";
                case byte[] bytes:
                    return "X'" + string.Concat(bytes.Select(x => x.ToString("X2", CultureInfo.InvariantCulture))) + "'";
                case Guid g:
                    return "'" + g.ToString() + "'";
                case DateTime d:
                    return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset d:
                    return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture) + "'";
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }

        private static string Name(string name)
        {
            var dot = name.IndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : name;
        }

        private static string IndexName(string table, string name)
        {
            return Name(table) + "_" + name;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
