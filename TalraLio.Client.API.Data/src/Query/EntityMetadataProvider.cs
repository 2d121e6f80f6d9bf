/*
 * Builds EntityMetadata for an entity type from its properties and their data annotations. The
 * table name comes from [Table] and each property's column name from [Column]. Database type and
 * size come from the property type, with [StringLength] for strings. [Key] marks key columns and
 * [NotMapped] properties are skipped. With no column list every mapped property becomes a column;
 * with a list, only the named properties plus every key column are kept. Missing attributes,
 * unsupported types, a model without a key and a subset of key columns only all throw
 * EntityMetadataException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using TalraLio.Client.API.Data.Wrappers;

namespace TalraLio.Client.API.Data.Query
{
    internal class EntityMetadataProvider : IEntityMetadataProvider
    {
        private readonly IReflectionWrapper _reflectionWrapper;

        public EntityMetadataProvider(IReflectionWrapper reflectionWrapper)
        {
            _reflectionWrapper = reflectionWrapper;
        }

        public EntityMetadata GetMetadata<T>(IList<Expression<Func<object>>> columns = null)
            where T : class
        {
            // Null means all columns, but an explicit empty list is rejected.
            if (columns != null && !columns.Any())
            {
                throw new EntityMetadataException("The columns list cannot be empty");
            }

            var type = typeof(T);

            var specifiedColumnCount = 0;

            var metadata = new EntityMetadata { TableName = GetTableName(type) };

            // Only public instance properties declared on T itself are considered. A property is
            // kept if its type is not a generic ICollection<> and the type's namespace starts with
            // System, so properties typed as entity classes from other namespaces are left out.
            var propertiesToUse = _reflectionWrapper.GetProperties(type,
                BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
                .Where(x => !TypeIsGenericCollection(x.PropertyType) && x.PropertyType.Namespace.StartsWith("System"));

            foreach (var propertyInfo in propertiesToUse)
            {
                var customAttributes = _reflectionWrapper.GetPropertyCustomAttributes(propertyInfo, false);

                if (customAttributes.Any(a => a is NotMappedAttribute))
                {
                    continue;
                }

                // Counts every mapped property, whether or not the column list selects it. The
                // total is compared with the final column count below.
                specifiedColumnCount++;

                string columnName;
                int columnOrder;

                GetColumnName(type, customAttributes, propertyInfo, out columnName, out columnOrder);

                DbType dbType;
                int size;
                GetColumnProperties(type, propertyInfo, customAttributes, out dbType, out size);

                var column = new EntityMetadata.EntityColumn
                {
                    IsKeyColumn = customAttributes.Any(a => a is KeyAttribute),
                    PropertyName = propertyInfo.Name,
                    ColumnName = columnName,
                    DbType = dbType,
                    Size = size,
                    PropertyInfo = propertyInfo
                };

                if (columns == null)
                {
                    metadata.Columns.Add(column);
                    continue;
                }

                // List entries are matched by the property name their expression reads, and
                // SingleOrDefault throws if two entries name the same property. The matched entry
                // is removed from the list, and entries that match no property are dropped without
                // error.
                var matchingExpression = columns.SingleOrDefault(x => GetPropertyName(x) == column.PropertyName);
                if (matchingExpression != null)
                {
                    columns.Remove(matchingExpression);
                    metadata.Columns.Add(column);
                    continue;
                }

                // Key columns are kept even when not listed, so a partial command still carries
                // the columns that identify its row.
                if (column.IsKeyColumn)
                {
                    metadata.Columns.Add(column);
                }
            }

            if (!metadata.Columns.Any(c => c.IsKeyColumn))
            {
                throw new EntityMetadataException("The model " + type.Name + " does not contain a Key column.");
            }

            // Example: mapped properties Id (key), Name and Age with a list naming only Name give
            // the columns Id and Name. The count of 3 differs from 2, so the flag is false. A list
            // naming only Id leaves just the key and throws below.
            metadata.AllColumnsSpecified = specifiedColumnCount == metadata.Columns.Count;

            if (!metadata.AllColumnsSpecified)
            {
                if (metadata.Columns.All(c => c.IsKeyColumn))
                {
                    throw new EntityMetadataException("The model " + type.Name + " cannot be updated via key columns alone.");
                }
            }

            return metadata;
        }

        /// <summary>
        /// Matches only ICollection&lt;&gt; itself, so a property typed List&lt;T&gt; or
        /// IEnumerable&lt;T&gt; is not caught here.
        /// </summary>
        private static bool TypeIsGenericCollection(Type type)
        {
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ICollection<>)); 
        }

        /// <summary>
        /// A type without [Table] cannot be mapped, and the attribute's Name is used as given.
        /// </summary>
        private string GetTableName(Type type)
        {
            var tableAttribute = _reflectionWrapper.GetCustomAttribute(type, typeof(TableAttribute));
            if (tableAttribute == null)
            {
                throw new EntityMetadataException("Table name not provided in model '" + type.Name + "'.");
            }

            return ((TableAttribute)tableAttribute).Name;
        }

        /// <summary>
        /// Every mapped property needs [Column], and its Name and Order are taken as given.
        /// </summary>
        private static void GetColumnName(Type type, IEnumerable<object> attributes, PropertyInfo propertyInfo,
            out string columnName, out int columnOrder)
        {
            var columnAttribute = (ColumnAttribute)attributes.FirstOrDefault(a => a is ColumnAttribute);

            if (columnAttribute != null)
            {
                columnOrder = columnAttribute.Order;
                columnName = columnAttribute.Name;
                return;
            }

            throw new EntityMetadataException("No column name provided for model '" + type.Name + 
                "', property '" + propertyInfo.Name + "'.");
        }

        /// <summary>
        /// Maps the property's type to a DbType and size: Guid 16, DateTime 8, DateTimeOffset 10,
        /// int and bool both as Int32 with 4, and long as Int64 with 8. Nullable Guid, DateTime,
        /// int, bool and long are accepted. DateTimeOffset? and any other type throw.
        /// </summary>
        private static void GetColumnProperties(Type type, PropertyInfo propertyInfo, IEnumerable<object> attributes, out DbType dbType, out int size)
        {
            if (propertyInfo.PropertyType == typeof(Guid) || propertyInfo.PropertyType == typeof(Guid?))
            {
                dbType = DbType.Guid;
                size = 16;
                return;
            }

            if (propertyInfo.PropertyType == typeof(DateTime) || propertyInfo.PropertyType == typeof(DateTime?))
            {
                dbType = DbType.DateTime;
                size = 8;
                return;
            }

            if (propertyInfo.PropertyType == typeof(DateTimeOffset))
            {
                dbType = DbType.DateTimeOffset;
                size = 10;
                return;
            }

            // A string property with no [StringLength] throws rather than getting a default size.
            if (propertyInfo.PropertyType == typeof(string))
            {
                dbType = DbType.String;
                var stringLengthAttribute = (StringLengthAttribute)attributes.FirstOrDefault(a => a is StringLengthAttribute);

                if (stringLengthAttribute != null)
                {
                    size = stringLengthAttribute.MaximumLength;
                    return;
                }

                throw new EntityMetadataException("No length provided for string type property in model '" + type.Name +
                    "', property '" + propertyInfo.Name + "'.");
            }

            if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?) ||
                propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
            {
                dbType = DbType.Int32;
                size = 4;
                return;
            }

            if (propertyInfo.PropertyType == typeof(long) || propertyInfo.PropertyType == typeof(long?))
            {
                dbType = DbType.Int64;
                size = 8;
                return;
            }

            throw new EntityMetadataException("Unsupported type used in model '" + type.Name +
                    "', property '" + propertyInfo.Name + "'.");
        }

        /// <summary>
        /// Reads the property name from a lambda such as () =&gt; entity.Name. A value-type
        /// property is boxed to object, which wraps the member access in a conversion, so the unary
        /// operand is checked too. Any other shape gives null, which matches no property.
        /// </summary>
        private static string GetPropertyName(Expression<Func<object>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            if (memberExpression != null)
            {
                return memberExpression.Member.Name;
            }

            var unaryExpression = propertyExpression.Body as UnaryExpression;

            return (unaryExpression?.Operand as MemberExpression)?.Member.Name;
        }
    }
}
