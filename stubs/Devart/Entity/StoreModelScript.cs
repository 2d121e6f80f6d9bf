// Part of the stand-in for Devart's Entity Framework 6 provider for SQLite: the DDL that creates a database from
// an Entity Framework store model (one CREATE TABLE per entity set, with its primary key and the foreign keys of
// its associations; SQLite has no schemas, so "dbo" is not written).
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devart.Data.SQLite.Entity
{
    internal static class StoreModelScript
    {
        public static string Create(StoreItemCollection storeItems)
        {
            var script = new StringBuilder();
            foreach (var container in storeItems.GetItems<EntityContainer>())
            {
                var sets = container.BaseEntitySets.OfType<EntitySet>().ToList();
                var constraints = container.BaseEntitySets.OfType<AssociationSet>()
                    .Where(a => a.ElementType.ReferentialConstraints.Count > 0)
                    .ToList();

                foreach (var set in sets)
                {
                    var parts = new List<string>();
                    var type = set.ElementType;
                    foreach (var property in type.Properties)
                    {
                        parts.Add(Column(property));
                    }

                    if (type.KeyMembers.Count > 0)
                    {
                        parts.Add("PRIMARY KEY (" + string.Join(", ", type.KeyMembers.Select(k => Quote(k.Name))) + ")");
                    }

                    foreach (var association in constraints)
                    {
                        var constraint = association.ElementType.ReferentialConstraints[0];
                        var dependentEnd = association.AssociationSetEnds[constraint.ToRole.Name];
                        var principalEnd = association.AssociationSetEnds[constraint.FromRole.Name];
                        if (dependentEnd.EntitySet != set)
                        {
                            continue;
                        }

                        parts.Add("FOREIGN KEY (" + string.Join(", ", constraint.ToProperties.Select(p => Quote(p.Name))) + ") REFERENCES "
                            + Quote(TableName(principalEnd.EntitySet)) + " (" + string.Join(", ", constraint.FromProperties.Select(p => Quote(p.Name))) + ")"
                            + (constraint.FromRole.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : string.Empty));
                    }

                    script.Append("CREATE TABLE ").Append(Quote(TableName(set))).Append(" (")
                        .Append(string.Join(", ", parts)).AppendLine(");");
                }
            }

            return script.ToString();
        }

        private static string Column(EdmProperty property)
        {
            var typeName = property.TypeUsage.EdmType.Name;
            Facet maxLength;
            if (property.TypeUsage.Facets.TryGetValue("MaxLength", false, out maxLength) && maxLength.Value is int length)
            {
                typeName += "(" + length.ToString(CultureInfo.InvariantCulture) + ")";
            }

            return Quote(property.Name) + " " + typeName + (property.Nullable ? string.Empty : " NOT NULL");
        }

        private static string TableName(EntitySet set)
        {
            return string.IsNullOrEmpty(set.Table) ? set.Name : set.Table;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
