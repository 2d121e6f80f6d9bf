namespace TalraLio.Client.API.Data.Repositories.ADO
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Entity; 
    using Events;
    using Query;
    using Model;
    using System;
    using System.Data.Entity;

    /// <summary>
    /// Provides command based access to a repository.
    /// </summary>
    /// <typeparam name="T">The type of the model class to access.</typeparam>
    internal class SyncRepository<T> : Repository<T> where T : class, IModel
    {
        /// <summary>
        /// The command factory
        /// </summary>
        protected readonly IDatabaseCommandFactory _commandFactory;
        /// <summary>
        /// Full-row commands per command type, prepared once and reused for every entity.
        /// </summary>
        private readonly Dictionary<CommandType, IDatabaseCommand> _commands;
        /// <summary>
        /// Set once a credentials row is found; while none exists it stays null and the lookup
        /// repeats.
        /// </summary>
        private Guid? _userId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncRepository{T}" /> class.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <param name="commandFactory">The IDatabaseCommandFactory</param>
        /// <param name="transactionalUpdate">The transactional update processor.</param>
        public SyncRepository(IDbContext dbContext, IDatabaseCommandFactory commandFactory, ITransactionalUpdate transactionalUpdate)
            : base(dbContext, transactionalUpdate)
        {

            if (commandFactory == null)
            {
                throw new ArgumentNullException("commandFactory");
            }
            _commandFactory = commandFactory;
            _commands = new Dictionary<CommandType, IDatabaseCommand>();
        }
        
        /// <summary>
        /// Adds or updates an item.
        /// </summary>
        /// <param name="entity">The entity to be added or updated.</param>
        public override void AddOrUpdate(T entity)
        {
            // no AddOrUpdate command exists, so default straight to add        
            Add(entity);
        }

        /// <summary>
        /// Adds an entity to the repository database context.
        /// </summary>
        /// <param name="entity">The entity to be added.</param>
        protected override void AddInternal(T entity)
        {
            var command = GetCommand(CommandType.Insert);

            ExecuteCommand(command, entity);
        }

        /// <summary>
        /// Updates an entity in the repository database context.
        /// </summary>
        /// <param name="entity">The entity to be updated.</param>
        protected override void UpdateInternal(T entity)
        {
            var command = GetCommand(CommandType.Update);

            ExecuteCommand(command, entity);
        }
        
        /// <summary>
        /// Updates specific columns of an entity in the repository database context.
        /// </summary>
        /// <param name="entity">The entity to be updated.</param>
        /// <param name="columns">The columns to be updated.</param>
        protected virtual void UpdateInternal(T entity, IEnumerable<Expression<Func<object>>> columns)
        {
            var command = GetCommand(CommandType.Update, columns);

            ExecuteCommand(command, entity);
        } 
        
        /// <summary>
        /// Deletes an entity from the repository database.
        /// </summary>
        /// <param name="entity">The entity to be deleted.</param>
        protected override void DeleteInternal(T entity)
        {
            var command = GetCommand(CommandType.Delete);

            ExecuteCommand(command, entity);
        }

        private IDatabaseCommand GetCommand (CommandType commandType, IEnumerable<Expression<Func<object>>> columns = null)
        {
            // Column-limited commands are built and prepared on every call and never cached, since
            // the column list can differ each time.
            if (columns != null)
            {
                var command = _commandFactory.GetDatabaseCommand<T>(commandType, columns);
                PrepareCommand(command);
                return command;
            }
            if (!_commands.ContainsKey(commandType))
            {
                var command = _commandFactory.GetDatabaseCommand<T>(commandType, columns);
                PrepareCommand(command);
                _commands[commandType] = command;
            }

            return _commands[commandType];
        }

        /// <summary>
        /// Prepares the command.
        /// </summary>
        /// <param name="command">The command.</param>
        protected void PrepareCommand(IDatabaseCommand command)
        {
            // only call Prepare once
            if (!command.IsPrepared)
            {
                // Preparing binds the command to the context's connection, so commands must not
                // outlive this context.
                command.Prepare(_context.Connection);
            }
        }

        private static void ExecuteCommand(IDatabaseCommand command, T entity)
        {
            // Parameters are replaced on every call, which is what lets one cached command serve
            // each entity in turn.
            command.SetParameters(entity);
            command.ExecuteNonQuery();
        }

        protected Guid? UserId
        {
            get
            {
                if (!_userId.HasValue)
                {
                    // SingleOrDefault throws when more than one UserData row exists; with no row,
                    // the user id stays null.
                    var credentials = _context.GetSet<UserData>().SingleOrDefault();
                    if (credentials != null)
                    {
                        _userId = credentials.UserGuid;
                    }
                }
                return _userId;
            }
        }
    }
}
