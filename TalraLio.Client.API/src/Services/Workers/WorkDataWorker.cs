/*
 * Builds a user's work data: workflows, and work types when requested. With an active session and
 * work types requested, it first fetches work types remotely and replaces the local profiling
 * cache with them; every path then reads workflows from the workflow worker and work types from
 * that local cache. A FaultException during the refresh goes straight to the cached read, a
 * FeatureLicenseException is tolerated, and other errors are rethrown as ApiException. Async
 * worker calls are run synchronously through Task.Run(...).Wait().
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    internal class WorkDataWorker : IWorkDataWorker
    {
        private readonly IWorkflowWorker _workflowWorker;
        private readonly IProfilingWorker _profilingWorker;
        private readonly IWorkTypeWorker _workTypeWorker;
        private readonly ILogger _logger;

        private readonly IModelConverter<Data.Model.Profiling.WorkType, Model.Profiling.WorkType> _workTypeModelConverter;

        public WorkDataWorker(IWorkflowWorker workflowWorker, IProfilingWorker profilingWorker, IWorkTypeWorker workTypeWorker, ILogger logger, IConverterProvider converterProvider)
        {
            _workflowWorker = workflowWorker;
            _profilingWorker = profilingWorker;
            _workTypeWorker = workTypeWorker;
            _logger = logger;
            _workTypeModelConverter = converterProvider.Get<Data.Model.Profiling.WorkType, Model.Profiling.WorkType>();
        }

        public TalraLio.Client.API.Model.WorkData GetUserWorkData(Guid userId, bool includeWorkTypes, ISessionInfo sessionInfo)
        {
            if (sessionInfo == null)
            {
                throw new ArgumentNullException(nameof(sessionInfo));
            }

            // Inactive sessions skip the refresh and use only what is cached locally.
            if (sessionInfo.State == Comms.Session.States.State.Active)
            {
                try
                {
                    if (includeWorkTypes)
                    {
                        QueryResult<Model.Profiling.WorkType> workTypes = null;
                        // Wait blocks the calling thread and rethrows any failure wrapped in an
                        // AggregateException.
                        Task.Run(async () =>
                        {
                            workTypes = await this._workTypeWorker.GetWorkTypesAsync(new FilteredQueryParameters
                            {
                                UserId = userId
                            });
                        }).Wait();

                        var workTypesData = workTypes.Items.Select(x => _workTypeModelConverter.ToDataModel(x)).ToList();

                        // Refreshing the cache here is what lets GetLocalWorkTypes below return
                        // the fetched work types.
                        this._profilingWorker.UpdateLocalCache(userId, workTypesData);
                    }
                }
                catch (FaultException)
                {
                    return GetWorkDataFromCache(includeWorkTypes, userId);
                }
                catch (Exception ex)
                {
                    // Only a licence error is swallowed; execution then continues to the cached
                    // read below.
                    var apiException = ex.ToApiException(ex.Message, _logger);

                    if (apiException.ErrorCode != ErrorCode.FeatureLicenseException)
                    {
                        throw apiException;
                    }
                }
            }

            try
            {
                return GetWorkDataFromCache(includeWorkTypes, userId);
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(ex.Message, _logger);
            }
        }

        /// <summary>
        /// Workflows come from the workflow worker on each call; only the work types are read from
        /// the local profiling cache.
        /// </summary>
        private TalraLio.Client.API.Model.WorkData GetWorkDataFromCache(bool includeWorkTypes, Guid userId)
        {
            var apiWorkData = new TalraLio.Client.API.Model.WorkData();

            try
            {
                Task.Run(async () =>
                {
                    var response = await _workflowWorker.GetWorkflowsAsync(new FilteredQueryParameters
                    {
                        UserId = userId
                    });

                    apiWorkData.Workflows = response.Items;
                }).Wait();
            }
            catch (AggregateException e)
            {
                // Unwraps the AggregateException from Wait, logs the inner error and throws an
                // ApiException with a generic message.
                var innerException = e.InnerException ?? e;
                this._logger.Error(innerException, "An error occurred while retrieving workflows.");
                throw new ApiException("Failed to retrieve workflows. Please see event logs for more details.", innerException);
            }

            if (includeWorkTypes)
            {
                // WorkTypes stays unset when work types were not requested.
                apiWorkData.WorkTypes = _profilingWorker.GetLocalWorkTypes(userId);
            }

            return apiWorkData;
        }
    }
}
