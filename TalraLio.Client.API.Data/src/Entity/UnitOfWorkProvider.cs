/*
 * Creates UnitOfWork instances. The first overload builds a new connection from the connection
 * provider. The second wraps a connection the caller supplies. Both request a context with
 * contextOwnsConnection set to true. Each unit of work is paired with an EFTransactionalUpdate
 * from the factory, the logger and the mapper.
 */
using AutoMapper;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Data.Entity
{
    [ExcludeFromCodeCoverage]
    internal class UnitOfWorkProvider : IUnitOfWorkProvider
    {
        private readonly IDbContextProvider _dbContextProvider;
        private readonly IDbConnectionProvider _dbConnectionProvider;
        private readonly ITransactionalUpdateFactory _transactionalUpdateFactory;
        private readonly ILogger _logger;
        private readonly IMapper _typeMapper;

        public UnitOfWorkProvider(IDbContextProvider dbContextProvider,
                                  IDbConnectionProvider dbConnectionProvider,
                                  ITransactionalUpdateFactory transactionalUpdateFactory,
                                  ILogger logger,
                                  IMapper mapper)
        {
            _dbContextProvider = dbContextProvider ?? throw new ArgumentNullException(nameof(dbContextProvider));
            _dbConnectionProvider = dbConnectionProvider ?? throw new ArgumentNullException(nameof(dbConnectionProvider));
            _transactionalUpdateFactory = transactionalUpdateFactory ?? throw new ArgumentNullException(nameof(transactionalUpdateFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public IUnitOfWork GetUnitOfWork(bool writable, bool trackChanges = false)
        {
            DbConnection connection = _dbConnectionProvider.CreateDbConnection();
            // trackChanges is not passed on here, so the callee applies its default of false and
            // the next line sets the requested value.
            IUnitOfWork unitOfWork = GetUnitOfWork(connection, writable);
            unitOfWork.AutoDetectChanges = trackChanges;
            return unitOfWork;
        }

        public IUnitOfWork GetUnitOfWork(DbConnection connection, bool writable, bool trackChanges = false)
        {
            // The second argument is contextOwnsConnection, set to true for both overloads,
            // including connections the caller supplies.
            IDbContext dbContext = _dbContextProvider.GetDbContext(connection, true);
            ITransactionalUpdate transactionalUpdate = _transactionalUpdateFactory.Create<EFTransactionalUpdate>();
            // AutoDetectChanges is assigned in the object initializer, so it takes effect after
            // the constructor has run.
            return new UnitOfWork(dbContext, transactionalUpdate, writable, _logger, _typeMapper) { AutoDetectChanges = trackChanges };
        }
    }
}
