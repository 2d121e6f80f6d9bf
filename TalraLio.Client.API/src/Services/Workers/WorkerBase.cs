/*
 * Reads entity data models through a unit of work and repository, and returns them as API models
 * using a converter taken from the converter provider. Each public read method opens its own
 * non-writable unit of work, builds a query, converts the results, and runs them through the
 * prepare hooks before the unit of work is disposed. Subclasses shape the results by overriding
 * Filter, the prepare hooks and the conversion methods. The REST helpers page through every result
 * using the X-Total-Count header and turn failed responses into logged exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model.Attributes;
using TalraLio.Client.API.Services.Wrappers.Rest;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks.Queries;
using Refit;

namespace TalraLio.Client.API.Services.Workers
{
    internal class WorkerBase<TDataModel, TApiModel>
        : IWorkerBase<TDataModel, TApiModel>
        where TDataModel : BaseModel
        where TApiModel : class
    {
        protected readonly IUnitOfWorkProvider UowProvider;
        protected readonly IConverterProvider ConverterProvider;
        /// <summary>
        /// Stays null when the constructor gets a null converter provider. In that case
        /// DataToApiModel and ApiToDataModel throw unless a subclass overrides them.
        /// </summary>
        protected readonly IModelConverter<TDataModel, TApiModel> ModelConverter;

        public ISessionInfo SessionInfo { get; set; }

        protected WorkerBase(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
        {
            UowProvider = uowProvider;
            ConverterProvider = converterProvider;
            if (ConverterProvider != null)
            {
                ModelConverter = ConverterProvider.Get<TDataModel, TApiModel>();
            }
        }

        public virtual ICollection<TApiModel> Retrieve()
        {
            // The converted list is built inside the using block, so the query runs before the
            // unit of work is disposed.
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                // The Filter hook applies here and in the expression-based reads, but RetrieveById
                // does not pass through it.
                var dataItems = Filter(repo.GetAll());
                return GetApiModels(dataItems, uow, repo);
            }
        }

        public virtual TApiModel RetrieveByExpression(Expression<Func<TDataModel, bool>> expression, params Expression<Func<TDataModel, object>>[] includes)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                // If no row matches, FirstOrDefault yields null and GetApiModel returns null
                // instead of throwing.
                var dataItem = GetByExpression(expression, includes, repo).FirstOrDefault();
                return GetApiModel(dataItem, uow, repo);
            }
        }

        public virtual ICollection<TApiModel> RetrieveAllByExpression(Expression<Func<TDataModel, bool>> expression, params Expression<Func<TDataModel, object>>[] includes)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                var dataItems = GetByExpression(expression, includes, repo);
                return GetApiModels(dataItems, uow, repo);
            }
        }

        public virtual TApiModel RetrieveById(Guid itemId)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                // A missing id gives a null data item, so the method returns the default value,
                // which is null.
                var dataItem = repo.GetById(itemId);
                return GetApiModel(dataItem, uow, repo);
            }
        }

        public TApiModel GetApiModel(TDataModel dataItem)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                return GetApiModel(dataItem, uow, repo);
            }
        }

        public ICollection<TApiModel> GetApiModels(IQueryable<TDataModel> dataList)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<TDataModel>();
                // The caller's query is enumerated against this worker's own unit of work. Its
                // results are returned as a list before that unit of work is disposed.
                return GetApiModels(dataList, uow, repo).ToList();
            }
        }

        public virtual void SatisfyReferences(ICollection<TDataModel> dataModels)
        {
        }

        /// <summary>
        /// By default this calls PrepareApiModel once per item. An override can handle the whole
        /// list in a single pass instead.
        /// </summary>
        protected virtual void PrepareApiModels(List<TApiModel> apiModels, IUnitOfWork uow, IRepository<TDataModel> repository)
        {
            apiModels.ForEach(x => PrepareApiModel(x, uow, repository));
        }

        /// <summary>
        /// Empty hook that runs after conversion, while the unit of work and repository are still
        /// open, for filling extra API fields.
        /// </summary>
        protected virtual void PrepareApiModel(TApiModel apiModel, IUnitOfWork uow, IRepository<TDataModel> repository)
        {

        }

        protected virtual IQueryable<TDataModel> Filter(IQueryable<TDataModel> queryable)
        {
            return queryable;
        }

        /// <summary>
        /// The caller's predicate is applied first, and the Filter hook narrows the result further.
        /// </summary>
        protected IQueryable<TDataModel> FilterByPredicate(IQueryable<TDataModel> queryable, Expression<Func<TDataModel, bool>> predicate)
        {
            return Filter(queryable.Where(predicate));
        }

        protected virtual TApiModel DataToApiModel(TDataModel model)
        {
            return ModelConverter.ToApiModel(model);
        }

        protected virtual TDataModel ApiToDataModel(TApiModel model)
        {
            return ModelConverter.ToDataModel(model);
        }

        /// <summary>
        /// Gets a <see cref="IUnitOfWork"/> from the current <see cref="UowProvider"/>. Remember to dispose.
        /// </summary>
        /// <summary>A unit of work that may save (writable), without automatic change detection.</summary>
        protected IUnitOfWork GetUnitOfWork() => GetUnitOfWork(true);

        protected IUnitOfWork GetUnitOfWork(bool writable, bool trackChanges = false)
        {
            return UowProvider.GetUnitOfWork(writable, trackChanges);
        }

        protected static void ResetIgnoreOnSyncValues(TDataModel orginalTask, TDataModel newTask)
        {
            // GetProperties returns only public instance properties. A marked property without a
            // setter makes SetValue throw.
            typeof(TDataModel).GetProperties()
                .Where(x => x.GetCustomAttributes(typeof(IgnoreOnSyncUpdateAttribute), true).Any()).ToList()
                .ForEach(x =>
                {
                    // The original entity's value is copied over the new one, so a sync update
                    // keeps marked fields unchanged.
                    var v = x.GetValue(orginalTask);
                    x.SetValue(newTask, v);
                });
        }

        protected async Task<List<T>> GetAllPagedResults<T, P>(Func<P, Task<IApiResponse<ICollection<T>>>> apiCall, P queryParams, ILogger logger)
            where P : PagedQueryParameters
        {
            var totalCount = 0;
            var results = new List<T>();
            // Works on a clone so the caller's Skip is not advanced. With null queryParams a fresh
            // instance of P is created.
            var queryParameters = (queryParams?.Clone() ?? Activator.CreateInstance<P>()) as P;

            // Loops until Skip reaches the header's total. If a page comes back empty while Skip
            // is still below the total, paging stops.
            // Example: total 250, pages of 100, 100, 50 give Skip 100, 200, 250, and the loop
            // stops.
            do
            {
                logger.Debug("Fetching items: Skip: {Skip}, Limit: {Limit}", queryParameters.Skip, queryParameters.Limit);
                using (var response = await apiCall(queryParameters))
                {
                    // A failed status throws here, before any content from that page is added.
                    AssertFailure(response, logger);
                    // Content is added before the total is checked, so when the header is missing
                    // or invalid the loop stops after keeping just this first page.
                    if (response.Content != null)
                    {
                        results.AddRange(response.Content);
                    }
                    totalCount = GetTotalCount(response, logger);
                    // GetTotalCount returns -1 for a missing or unparsable header, and that ends
                    // paging.
                    if (totalCount < 0)
                    {
                        break;
                    }
                    var pageCount = response.Content?.Count ?? 0;
                    // Without this stop, an empty page would leave Skip unchanged and repeat the
                    // same request for as long as Skip stays below the total.
                    if (pageCount == 0)
                    {
                        break;
                    }
                    // Skip grows by the count actually received rather than by Limit, so a short
                    // page does not skip items.
                    queryParameters.Skip += pageCount;
                }

            } while (queryParameters.Skip < totalCount);

            return results;
        }

        protected void AssertFailure<T>(IApiResponse<T> response, ILogger logger)
        {
            if (!response.IsSuccessStatusCode)
            {
                // The service name logged here is the name of the response content type T.
                logger.Error(response.Error, "{service} api request failed, Status: {HttpStatusCode}, Reason: {Reason}, ProblemDetails: {@ProblemDetail}", typeof(T).Name,
                    response.StatusCode, response.ReasonPhrase, response.Error.ToProblemDetails());

                throw response.Error.ToApiException();
            }
        }

        /// <summary>
        /// Tries to read the 'X-Total-Count' from the response
        /// if it cannot be read, returns -1.
        /// </summary>
        protected int GetTotalCount<T>(IApiResponse<T> response, ILogger logger)
        {
            if (!response.Headers.TryGetValues("X-Total-Count", out var totalCountHeaders))
            {
                logger.Warn("TotalCount header is missing in the response.");
                return -1;
            }
            // Example: headers "250" and "300" give a warning, and 250 is used.
            if (totalCountHeaders.Count() > 1)
            {
                logger.Warn("Multiple TotalCount headers found in the response. Using the first one.");
            }
            // Example: a value of "abc" fails to parse and yields -1.
            if (!int.TryParse(totalCountHeaders.First(), out var totalCount))
            {
                logger.Warn("TotalCount header value is not a valid integer: {TotalCountHeader}", totalCountHeaders.First());
                return -1;
            }
            return totalCount;
        }

        private IQueryable<TDataModel> ApplyIncludes(Expression<Func<TDataModel, object>>[] includes,
            IQueryable<TDataModel> dataItems)
        {
            // An empty includes array leaves the query unchanged.
            if (includes.Any())
            {
                foreach (var include in includes)
                {
                    // This uses the Entity Framework Include extension, which makes the related
                    // data load together with the main query.
                    dataItems = dataItems.Include(include);
                }
            }
            return dataItems;
        }

        protected ICollection<TApiModel> GetApiModels(IQueryable<TDataModel> dataList, IUnitOfWork uow, IRepository<TDataModel> repository)
        {
            // The query runs at this point through ToList, converting each data item with
            // DataToApiModel before the prepare hook sees the list.
            var vm = dataList.Select(DataToApiModel).ToList();

            PrepareApiModels(vm, uow, repository);

            return vm;
        }

        protected TApiModel GetApiModel(TDataModel dataItem, IUnitOfWork uow, IRepository<TDataModel> repository)
        {
            var apiModel = default(TApiModel);
            // A null item skips conversion and preparation, so callers get null back.
            if (dataItem != null)
            {
                apiModel = DataToApiModel(dataItem);

                PrepareApiModel(apiModel, uow, repository);
            }

            return apiModel;
        }

        private IQueryable<TDataModel> GetByExpression(Expression<Func<TDataModel, bool>> expression,
            Expression<Func<TDataModel, object>>[] includes, IRepository<TDataModel> repository)
        {
            var dataItems = repository.GetAll();
            // The includes go on the raw repository query first. The predicate and the Filter hook
            // are then added on top of it.
            dataItems = FilterByPredicate(ApplyIncludes(includes, dataItems), expression);
            return dataItems;
        }
    }
}
