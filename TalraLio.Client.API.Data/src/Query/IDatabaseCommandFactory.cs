/*
 * Supplies a command for an entity type and command kind, optionally for selected column
 * expressions, and can reset its commands.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Query
{
    public interface IDatabaseCommandFactory
    {
        IDatabaseCommand GetDatabaseCommand<T>(CommandType commandType, IEnumerable<Expression<Func<object>>> columns = null) where T : class;
        void ResetCommands();
    }
}
