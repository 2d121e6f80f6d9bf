/*
 * Wraps an IDbCommand with a map from parameter names to entity properties, so one command can be
 * run for many entities. Prepare binds it to a connection and sets IsPrepared. SetParameters
 * copies an entity's property values into the parameters by name, and ExecuteNonQuery runs the
 * command. Parameters need to be set before execution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace TalraLio.Client.API.Data.Query
{
    public class DatabaseCommand : IDatabaseCommand
    {
        /// <summary>
        /// Set true by Prepare and set back to false by the command factory's ResetCommands, so a
        /// caller can tell whether the command needs preparing again.
        /// </summary>
        public bool IsPrepared { get; set; }

        public DatabaseCommand(IDbCommand command, IDictionary<string, PropertyInfo> propertyMap)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (propertyMap == null)
            {
                throw new ArgumentNullException("propertyMap");
            }

            DbCommand = command;
            PropertyMap = propertyMap;
        }

        public IDbCommand DbCommand { get; }

        public IDictionary<string, PropertyInfo> PropertyMap { get; }

        /// <summary>
        /// Every parameter name has to be a key of PropertyMap. At the first missing one this
        /// throws, and the parameters before it keep the values already copied from this entity.
        /// </summary>
        public void SetParameters<T>(T entity)
            where T : class
        {
            foreach (IDataParameter parameter in DbCommand.Parameters)
            {
                if (!PropertyMap.ContainsKey(parameter.ParameterName))
                {
                    throw new DatabaseCommandException("The parameter name " + parameter.ParameterName + " does not exist in the property map");
                }

                parameter.Value = PropertyMap[parameter.ParameterName].GetValue(entity);
            }
        }

        public void Prepare(IDbConnection connection)
        {
            DbCommand.Connection = connection;
            DbCommand.Prepare();
            IsPrepared = true;
        }

        public int ExecuteNonQuery()
        {
            return DbCommand.ExecuteNonQuery();
        }
    }
}
