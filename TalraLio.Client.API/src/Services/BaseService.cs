/*
 * Shared base for services that read data models through a worker and return API models. GetAll,
 * GetBy and GetById pass straight to the injected worker. Derived classes use FireAsync to run
 * work, such as raising events, through the injected TaskFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal abstract class BaseService<TDataModel, TApiModel> : IBaseService<TApiModel> 
        where TDataModel : BaseModel 
        where TApiModel : class
    {
        private readonly IWorkerBase<TDataModel, TApiModel> _serviceWorker;

        /// <summary>
        /// TaskFactory for executing tasks that are completely unrelated to the client API.
        /// </summary>
        private readonly TaskFactory _taskFactory;

        protected BaseService(IWorkerBase<TDataModel, TApiModel> serviceWorker, TaskFactory taskFactory)
        {
            _serviceWorker = serviceWorker;
            _taskFactory = taskFactory;
        }

        public virtual ICollection<TApiModel> GetAll()
        {
            return _serviceWorker.Retrieve();
        }

        public virtual TApiModel GetBy(Expression<Func<TDataModel, bool>> expression,
            params Expression<Func<TDataModel, object>>[] includes)
        {
            return _serviceWorker.RetrieveByExpression(expression, includes);
        }

        public virtual TApiModel GetById(Guid itemId)
        {
            return _serviceWorker.RetrieveById(itemId);
        }

        /// <summary>
        /// Starts the action on the injected TaskFactory and discards the returned Task, so the
        /// caller neither waits for the action nor sees its exceptions.
        /// </summary>
        protected void FireAsync(Action action)
        {
            _taskFactory.StartNew(action);
        }
    }
}
