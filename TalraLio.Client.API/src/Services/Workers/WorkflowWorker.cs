/*
 * Reads workflows from a remote workflow service and turns them into API models, refreshing a
 * per-user cache when a listing is made for a user. The service client is built lazily from the
 * factory and is shared by every call. Listings go through the request helper's paged fetch. A
 * single workflow is fetched directly. Step and step-state lookups fetch the author's workflows
 * with a limit of 1000 and then search them in memory. Fetch failures are logged and rethrown as
 * ApiException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Workflow;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services.Workers;

internal class WorkflowWorker : WorkerBase<Data.Model.Workflow, Model.Workflow>, IWorkflowWorker
{
    /// <summary>
    /// The client is created by the factory only on the first access to Value, not in the
    /// constructor, and later calls reuse that one instance.
    /// </summary>
    private readonly Lazy<IWorkflowServiceV1>
        _workflowServiceLoader;

    private readonly IApiWorkflowCacheWorker _apiWorkflowCacheWorker;
    private readonly IApiWorkflowConverter _apiWorkflowConverter;
    private readonly IRequestHelper _requestHelper;
    private readonly ILogger _logger;

    public WorkflowWorker(
        IApiClientFactory<IWorkflowServiceV1> serviceFactory,
        IApiWorkflowCacheWorker apiWorkflowCacheWorker,
        IUnitOfWorkProvider uowProvider, 
        IConverterProvider converterProvider,
        IApiWorkflowConverter apiWorkflowConverter, 
        ILogger logger, 
        IRequestHelper requestHelper) : base(uowProvider, converterProvider)
    {
        _apiWorkflowCacheWorker = apiWorkflowCacheWorker ?? throw new ArgumentNullException(nameof(apiWorkflowCacheWorker));
        _apiWorkflowConverter = apiWorkflowConverter ?? throw new ArgumentNullException(nameof(apiWorkflowConverter));
        _requestHelper = requestHelper ?? throw new ArgumentNullException(nameof(requestHelper));

        if (serviceFactory == null)
        {
            throw new ArgumentNullException(nameof(serviceFactory));
        }
        
        _workflowServiceLoader = new Lazy<IWorkflowServiceV1>(serviceFactory.Create);

        if (logger == null)
        {
            throw new ArgumentNullException(nameof(logger));
        }

        // The logger is scoped to this type so that every entry written by the methods below
        // carries it as context.
        _logger = logger.ForContext(typeof(WorkflowWorker));
    }

    public async Task<QueryResult<Model.Workflow>> GetWorkflowsAsync(FilteredQueryParameters workflowSearchParams)
    {
        _logger.Debug("Retrieving workflows with search parameters: {@SearchParams}", workflowSearchParams);
        // The helper returns the fetched items together with a total count, and that count is
        // passed to the caller unchanged.
        var (response, totalCount) = await _requestHelper.GetPagedResults(queryParameters => _workflowServiceLoader.Value.GetWorkflows(queryParameters), _logger, workflowSearchParams);

        // This projection is deferred, so the conversion runs only when ToArray is called at the
        // return.
        var workflows = response.Select(x =>  _apiWorkflowConverter.ToApiModel(x));

        // The cache is touched only when a user id is supplied; the same raw response is converted
        // a second time, into data models, for it.
        if (workflowSearchParams.UserId.HasValue)
        {
            var convertedWorkflows = response.Select(_apiWorkflowConverter.ToDataModel).ToList();
            await _apiWorkflowCacheWorker.Update(workflowSearchParams.UserId.Value, convertedWorkflows);
        }

        return new QueryResult<Model.Workflow>(workflows.ToArray(), totalCount);
    }

    public async Task<Model.Workflow> GetWorkflowAsync(Guid workflowId)
    {
        _logger.Debug("Retrieving workflow with ID: {WorkflowId}", workflowId);
        // The response is disposed when the method exits, including on the throw path.
        using var response = await _workflowServiceLoader.Value.GetWorkflow(workflowId);
        if (!response.IsSuccessStatusCode)
        {
            _logger.Error(response.Error, "Failed to retrieve workflow with ID: {WorkflowId}", workflowId);
            // The service's error is kept as the inner detail so callers can see why the remote
            // call failed.
            throw new ApiException(ErrorCode.ApiError, "Unable to retrieve workflow", response.Error);
        }

        return _apiWorkflowConverter.ToApiModel(response.Content);
    }

    public async Task<Model.WorkflowStep> GetWorkflowStepAsync(Guid workflowId, Guid workflowStepId, Guid? authorId)
    {
        _logger.Debug("Retrieving workflow step with ID: {WorkflowStepId} for workflow ID: {WorkflowId} and authorId: {authorId}", workflowStepId, workflowId, authorId);
        List<TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow> response;
        // Only the fetch is inside the try, so any fetch failure becomes an ApiException with the
        // ApiError code. The not-found cases below throw ApiException without a code.
        try
        {
            (response, var _) = await _requestHelper.GetPagedResults(queryParameters => _workflowServiceLoader.Value.GetWorkflows(queryParameters),
                _logger, new FilteredQueryParameters { UserId = authorId, Limit = 1000 });
        }
        catch(Exception ex)
        {
            _logger.Error(ex, "Failed to retrieve workflows while getting workflow step with ID: {WorkflowStepId} for workflow ID: {WorkflowId}", workflowStepId, workflowId);
            throw new ApiException(ErrorCode.ApiError, "Unable to retrieve workflows", ex);
        }
        // The match is made in memory. A workflow missing from the fetched results is reported as
        // not found, even if the service holds it.
        var workflow = response.Where(x => x.Id == workflowId).FirstOrDefault();
        if (workflow == null)
        {
            _logger.Error("Workflow with ID {WorkflowId} not found", workflowId);
            throw new ApiException("Workflow not found");
        }
        // A step is looked up only within the matched workflow, so a step id from another workflow
        // is treated as not found.
        var step = workflow.Steps.FirstOrDefault(s => s.Id == workflowStepId);
        if (step == null)
        {
            _logger.Error("Workflow step with ID {WorkflowStepId} not found in workflow {WorkflowId}", workflowStepId, workflowId);
            throw new ApiException("Workflow step not found");
        }
        // The step is converted with its parent workflow id passed alongside it.
        return _apiWorkflowConverter.ToApiModel(workflowId, step);
    }

    /// <summary>
    /// Uses the same fetch-and-find path as GetWorkflowStepAsync but returns the step's options
    /// instead of the step itself.
    /// </summary>
    public async Task<IEnumerable<TalraLio.Client.API.Model.WorkflowState>> GetWorkflowStepStates(Guid workflowId, Guid workflowStepId, Guid? authorId)
    {
        _logger.Debug("Retrieving workflow step states for workflow ID: {WorkflowId}, step ID: {WorkflowStepId}", workflowId, workflowStepId);
        List<TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow> workflows;
        try
        {
             (workflows, var _) = await _requestHelper.GetPagedResults(queryParameters => _workflowServiceLoader.Value.GetWorkflows(queryParameters),
            _logger, new FilteredQueryParameters { UserId = authorId, Limit = 1000 });

        } catch (Exception ex)
        {
            _logger.Error(ex, "Failed to retrieve workflows while getting workflow step states for workflow ID: {WorkflowId}, step ID: {WorkflowStepId}", workflowId, workflowStepId);
            throw new ApiException(ErrorCode.ApiError, "Unable to retrieve workflows", ex);
        }

        var workflow = workflows.FirstOrDefault(x => x.Id == workflowId);
        if (workflow == null)
        {
            _logger.Error("Workflow with ID {WorkflowId} not found", workflowId);
            throw new ApiException("Workflow not found");
        }
        var step = workflow.Steps.FirstOrDefault(s => s.Id == workflowStepId);
        if (step == null)
        {
            _logger.Error("Workflow step with ID {WorkflowStepId} not found in workflow {WorkflowId}", workflowStepId, workflowId);
            throw new ApiException("Workflow step not found");
        }
        // The result is a deferred projection, so each option is converted only when the caller
        // enumerates it. An empty StepOptions gives an empty sequence.
        return step.StepOptions.Select(o => _apiWorkflowConverter.ToApiModel(workflowId, workflowStepId, o));
    }
}
