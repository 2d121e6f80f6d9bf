/*
 * Produces entity metadata like the factory, but takes the optional columns as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Query
{
    internal interface IEntityMetadataProvider
    {
        EntityMetadata GetMetadata<T>(IList<Expression<Func<object>>> columns = null) where T : class;
    }
}
