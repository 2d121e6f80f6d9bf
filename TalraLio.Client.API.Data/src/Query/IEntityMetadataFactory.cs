/*
 * Produces metadata for an entity type, optionally restricted to column expressions given as an
 * enumerable.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Query
{
    public interface IEntityMetadataFactory
    {
        EntityMetadata GetMetadata<T>(IEnumerable<Expression<Func<object>>> columns = null) where T : class;
    }
}
