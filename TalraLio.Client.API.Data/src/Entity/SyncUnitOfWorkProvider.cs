/*
 * Builds SyncUnitOfWork instances around a context the caller passes in. All of them share one
 * command factory, clock wrapper and notification queue. Each gets the TransactionalUpdate the
 * factory returns for that call. The constructor rejects any null dependency, while the context is
 * passed through without a check.
 */
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Query;
using TalraLio.Client.API.Data.Repositories;
using System;

namespace TalraLio.Client.API.Data.Entity
{
    internal class SyncUnitOfWorkProvider : ISyncUnitOfWorkProvider
    {
        private readonly IDatabaseCommandFactory _commandFactory;
        private readonly ITransactionalUpdateFactory _transactionalUpdateFactory;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly INotificationQueue _notificationQueue;

        public SyncUnitOfWorkProvider(IDatabaseCommandFactory commandFactory,
                                      ITransactionalUpdateFactory transactionalUpdateFactory,
                                      IDateTimeWrapper dateTimeWrapper,
                                      INotificationQueue notificationQueue)
        {
            if (commandFactory == null)
                throw new ArgumentNullException(nameof(commandFactory));

            if (transactionalUpdateFactory == null)
                throw new ArgumentNullException(nameof(transactionalUpdateFactory));

            if (dateTimeWrapper == null)
                throw new ArgumentNullException(nameof(dateTimeWrapper));

            if (notificationQueue == null)
                throw new ArgumentNullException(nameof(notificationQueue));

            _commandFactory = commandFactory;
            _transactionalUpdateFactory = transactionalUpdateFactory;
            _dateTimeWrapper = dateTimeWrapper;
            _notificationQueue = notificationQueue;
        }

        public IUnitOfWork GetUnitOfWork(IDbContext context)
        {
            // Requested on every call rather than held in a field, so each unit of work receives
            // the update created for it.
            ITransactionalUpdate transactionalUpdate = _transactionalUpdateFactory.Create<TransactionalUpdate>();
            return new SyncUnitOfWork(_commandFactory, context, transactionalUpdate, _dateTimeWrapper, _notificationQueue);
        }
    }
}
