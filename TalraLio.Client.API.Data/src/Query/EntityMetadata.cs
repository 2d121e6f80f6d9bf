/*
 * Describes how an entity maps to a table: the table name, plus one EntityColumn per mapped
 * property with its column name, database type, size and whether it is a key.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace TalraLio.Client.API.Data.Query
{
    public class EntityMetadata
    {
        public class EntityColumn
        {
            public bool IsKeyColumn { get; set; }

            public string PropertyName { get; set; }

            public string ColumnName { get; set; }

            public DbType DbType { get; set; }

            public int Size { get; set; }

            public PropertyInfo PropertyInfo { get; set; }
        }

        public string TableName { get; set; }

        public List<EntityColumn> Columns { get; set; }

        /// <summary>
        /// True when Columns holds every mapped property of the entity. It is false for a subset,
        /// such as a chosen column list or an Update with ignored properties removed.
        /// </summary>
        public bool AllColumnsSpecified { get; set; }

        public EntityMetadata()
        {
            Columns = new List<EntityColumn>();
        }

        /// <summary>
        /// Builds new EntityColumn objects, so removing or editing the copy's columns leaves the
        /// source untouched; the PropertyInfo references are shared.
        /// </summary>
        public EntityMetadata(EntityMetadata metadata)
        {
            TableName = metadata.TableName;
            AllColumnsSpecified = metadata.AllColumnsSpecified;
            Columns = new List<EntityColumn>();
            // Size is copied with the other column properties.
            metadata.Columns.ForEach(x => Columns.Add(
                new EntityColumn
                {
                    ColumnName = x.ColumnName,
                    DbType = x.DbType,
                    Size = x.Size,
                    IsKeyColumn = x.IsKeyColumn,
                    PropertyInfo = x.PropertyInfo,
                    PropertyName = x.PropertyName
                }));
        }
    }
}
