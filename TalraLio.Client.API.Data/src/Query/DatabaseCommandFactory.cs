/*
 * Hands out generated database commands by entity type and command type. Each one is built once
 * from the entity's metadata and the cached instance is reused after that. Column lists are
 * allowed only for Update; such requests bypass the cache and produce a new command on every call.
 * All cache access happens under one lock, and ResetCommands clears the prepared flag on every
 * cached command so callers prepare them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TalraLio.Client.API.Model.Attributes;

namespace TalraLio.Client.API.Data.Query
{
    public class DatabaseCommandFactory : IDatabaseCommandFactory
    {
        private readonly IEntityMetadataFactory _metadataFactory;

        private readonly IDatabaseCommandGenerator _commandGenerator;

        private readonly Dictionary<Type, Dictionary<CommandType, IDatabaseCommand>> _commandCache;

        private readonly object _syncLock = new object();

        public DatabaseCommandFactory(IEntityMetadataFactory metadataFactory, IDatabaseCommandGenerator commandGenerator)
        {
            _metadataFactory = metadataFactory;
            _commandGenerator = commandGenerator;
            _commandCache = new Dictionary<Type, Dictionary<CommandType, IDatabaseCommand>>();
        }

        public IDatabaseCommand GetDatabaseCommand<T>(CommandType commandType, IEnumerable<Expression<Func<object>>> columns = null)
            where T : class
        {
            lock (_syncLock)
            {
                // This check runs before the cache is looked at, so a column list with any command
                // type other than Update throws even if a cached command exists.
                if (columns != null && commandType != CommandType.Update)
                {
                    throw new DatabaseCommandException($"The command type {commandType} does not support column lists");
                }

                // Partial-column commands are not cached, because the cache key holds no column
                // information and a later call could ask for a different column list.
                if (columns != null)
                {
                    return _commandGenerator.GenerateCommand(commandType, _metadataFactory.GetMetadata<T>(columns));
                }

                if (!_commandCache.ContainsKey(typeof(T)))
                {
                    _commandCache[typeof(T)] = new Dictionary<CommandType, IDatabaseCommand>();
                }

                var commands = _commandCache[typeof(T)];

                if (!commands.ContainsKey(commandType))
                {
                    var commandMetadata = _metadataFactory.GetMetadata<T>(null);

                    // A full Update leaves out properties carrying IgnoreOnSyncUpdateAttribute,
                    // while other command types keep every mapped column.
                    if (commandType == CommandType.Update)
                    {
                        commandMetadata = RemoveColumnsMarkedAsIgnore<T>(commandMetadata);
                    }

                    commands[commandType] = _commandGenerator.GenerateCommand(commandType, commandMetadata);
                }

                return commands[commandType];
            }
        }

        private static EntityMetadata RemoveColumnsMarkedAsIgnore<T>(EntityMetadata commandMetadata)
            where T : class
        {
            var propertiesToIgnore = typeof(T).GetProperties().Where(x =>
                x.GetCustomAttributes(typeof(IgnoreOnSyncUpdateAttribute), true).Any()
                ).ToList();

            if (propertiesToIgnore.Any())
            {
                // The removal works on a copy because the metadata factory returns the same cached
                // instance for T. Removing columns in place would also strip them from the
                // metadata used for the other command types.
                var newCommandMetadata = new EntityMetadata(commandMetadata);
                // The flag is cleared only if a column was actually removed. If the ignored
                // properties were not mapped, the returned copy has the same columns and the same
                // flag.
                if (newCommandMetadata.Columns.RemoveAll(x => propertiesToIgnore.Contains(x.PropertyInfo)) > 0)
                {
                    newCommandMetadata.AllColumnsSpecified = false;
                }
                return newCommandMetadata;
            }

            return commandMetadata;
        }

        /// <summary>
        /// Commands built for column lists were never cached, so they are not reset here.
        /// </summary>
        public void ResetCommands()
        {
            lock (_syncLock)
            {
                foreach (var type in _commandCache.Keys)
                {
                    foreach (var command in _commandCache[type].Values)
                    {
                        command.IsPrepared = false;
                    }
                }
            }
        }
    }
}
