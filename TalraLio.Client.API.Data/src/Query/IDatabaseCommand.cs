/*
 * A database command with a map from names to properties. SetParameters fills the command's
 * parameters from an entity, and Prepare takes a connection, with an IsPrepared flag alongside it.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace TalraLio.Client.API.Data.Query
{
    public interface IDatabaseCommand
    {
        IDbCommand DbCommand { get; }
        IDictionary<string, PropertyInfo> PropertyMap { get; }
        void SetParameters<T>(T entity) where T : class;
        int ExecuteNonQuery();
        bool IsPrepared { get; set; }
        void Prepare(IDbConnection connection);
    }
}
