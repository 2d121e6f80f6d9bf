/*
 * Builds parameterised SQLite insert, update and delete commands from an entity's metadata.
 * GenerateCommand picks a builder by command type. Each builder numbers the columns @1, @2 and so
 * on in metadata order, writes the SQL text and adds one typed, sized parameter per name. It then
 * maps the same names to the entity properties and passes that map to DatabaseCommand with the
 * command. Only Guid, date, string and 32- or 64-bit integer columns can be mapped, and any other
 * type throws.
 */
using TalraLio.Client.API.Logging;
using Devart.Data.SQLite;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TalraLio.Client.API.Data.Query
{
    internal class SqLiteCommandGenerator : IDatabaseCommandGenerator
    {
        public IDatabaseCommand GenerateCommand(CommandType commandType, EntityMetadata metadata)
        {
            switch (commandType)
            {
                case CommandType.Insert:
                    return GenerateInsertCommand(metadata);
                case CommandType.Update:
                    // When every column is specified, the update becomes an INSERT OR REPLACE of
                    // the whole row; otherwise an UPDATE filtered on the key columns is built.
                    return metadata.AllColumnsSpecified ? GenerateInsertCommand(metadata) : GenerateUpdateCommand(metadata);
                case CommandType.Delete:
                    return GenerateDeleteCommand(metadata);
                default:
                    throw new DatabaseCommandException("The command is not supported");
            }
        }

        private static IDatabaseCommand GenerateInsertCommand(EntityMetadata metadata)
        {

            var columnMap = new Dictionary<string, EntityMetadata.EntityColumn>();
            var columnNames = new List<string>();
            var parameterNames = new List<string>();
            var parameterIndex = 0;
            foreach (var column in metadata.Columns)
            {

                // The index rises before it is used, so numbering starts at @1; names must stay
                // unique because they are dictionary keys.
                parameterIndex++;
                var parameterName = $"@{parameterIndex}";
                columnNames.Add(column.ColumnName);
                parameterNames.Add(parameterName);
                columnMap.Add(parameterName, column);

            }

            // INSERT OR REPLACE makes this an upsert, so a row with a clashing key is replaced
            // instead of failing. For example, columns Id and Name on table T give INSERT OR
            // REPLACE INTO T(Id,Name) VALUES(@1,@2).
            var command = new StringBuilder("INSERT OR REPLACE INTO ");
            command.Append(metadata.TableName);
            command.Append("(");
            command.Append(string.Join(",", columnNames));
            command.Append(") VALUES(");
            command.Append(string.Join(",", parameterNames));
            command.Append(")");

            var dbCommand = new SQLiteCommand { CommandText = command.ToString() };

            // No parameter values are set here; propertyMap links each parameter name to the
            // property that holds its value.
            columnMap.ToList().ForEach(kv => dbCommand.Parameters.Add(kv.Key, GetSqliteType(kv.Value.DbType), kv.Value.Size));

            var propertyMap = new Dictionary<string, PropertyInfo>();
            columnMap.ToList().ForEach(kv => propertyMap.Add(kv.Key, kv.Value.PropertyInfo));

            return new DatabaseCommand(dbCommand, propertyMap);
        }

        private static IDatabaseCommand GenerateUpdateCommand(EntityMetadata metadata)
        {
            var command = new SQLiteCommand();
            var columnMap = new Dictionary<string, EntityMetadata.EntityColumn>();
            // Key columns are numbered along with the rest, so one set of @n names serves both the
            // SET and the WHERE parts.
            var parameterIndex = 0;
            foreach (var column in metadata.Columns)
            {
                parameterIndex++;
                columnMap.Add($"@{parameterIndex}", column);
            }

            var sqlCommand = new StringBuilder("UPDATE ");
            sqlCommand.Append(metadata.TableName);
            sqlCommand.Append(" SET ");
            // Non-key columns go into SET and key columns into WHERE, joined with AND. For
            // example, Id (key), Name and Age on T give UPDATE T SET Name = @2, Age = @3 WHERE Id
            // = @1.
            sqlCommand.Append(string.Join(", ", columnMap.ToList().Where(c => !c.Value.IsKeyColumn).Select(kv => kv.Value.ColumnName + " = " + kv.Key)));
            sqlCommand.Append(" WHERE ");
            sqlCommand.Append(string.Join(" AND ", columnMap.ToList().Where(c => c.Value.IsKeyColumn).Select(kv => kv.Value.ColumnName + " = " + kv.Key)));

            command.CommandText = sqlCommand.ToString();

            columnMap.ToList().ForEach(kv => command.Parameters.Add(kv.Key, GetSqliteType(kv.Value.DbType), kv.Value.Size));

            var propertyMap = new Dictionary<string, PropertyInfo>();
            columnMap.ToList().ForEach(kv => propertyMap.Add(kv.Key, kv.Value.PropertyInfo));

            return new DatabaseCommand(command, propertyMap);
        }

        private static IDatabaseCommand GenerateDeleteCommand(EntityMetadata metadata)
        {
            var command = new SQLiteCommand();
            var columnMap = new Dictionary<string, EntityMetadata.EntityColumn>();
            var parameterIndex = 0;
            // Only key columns are numbered, so a composite key such as (RoutingRuleId,
            // DepartmentId) gives DELETE FROM T WHERE RoutingRuleId = @1 AND DepartmentId = @2.
            foreach (var column in metadata.Columns.Where(c => c.IsKeyColumn))
            {
                parameterIndex++;
                columnMap.Add($"@{parameterIndex}", column);
            }

            var sqlCommand = new StringBuilder("DELETE FROM ");
            sqlCommand.Append(metadata.TableName);
            sqlCommand.Append(" WHERE ");
            sqlCommand.Append(string.Join(" AND ", columnMap.ToList().Select(kv => kv.Value.ColumnName + " = " + kv.Key)));

            command.CommandText = sqlCommand.ToString();

            columnMap.ToList().ForEach(kv => command.Parameters.Add(kv.Key, GetSqliteType(kv.Value.DbType), kv.Value.Size));

            var propertyMap = new Dictionary<string, PropertyInfo>();
            columnMap.ToList().ForEach(kv => propertyMap.Add(kv.Key, kv.Value.PropertyInfo));

            return new DatabaseCommand(command, propertyMap);
        }

        /// <summary>
        /// Maps a System.Data.DbType to the Devart SQLite parameter type; DateTime and
        /// DateTimeOffset share one SQLite type, and any unlisted type throws
        /// InvalidOperationException.
        /// </summary>
        private static SQLiteType GetSqliteType(System.Data.DbType dbType)
        {
            switch (dbType)
            {
                case System.Data.DbType.Guid:
                    return SQLiteType.Guid;
                case System.Data.DbType.DateTime:
                case System.Data.DbType.DateTimeOffset:
                    return SQLiteType.DateTime;
                case System.Data.DbType.String:
                    return SQLiteType.Text;
                case System.Data.DbType.Int32:
                    return SQLiteType.Int32;
                case System.Data.DbType.Int64:
                    return SQLiteType.Int64;
                default:
                    throw new InvalidOperationException("Unknown DbType provided: " + dbType.ToString());
            }
        }
    }
}
