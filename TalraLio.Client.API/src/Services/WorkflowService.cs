/*
 * Retrieves workflows, single workflows, workflow steps and step states from a workflow worker,
 * with logging around each call. Every method logs its inputs at Debug level and awaits the
 * worker. On any exception it logs an Error and throws a new ApiException with code
 * ExceptionThrown, a short message and the original exception as inner exception. Because the
 * catch covers all exceptions, an ApiException raised by the worker is wrapped again rather than
 * passed through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Service to handle workflow operations.
    /// </summary>
    public class WorkflowService : IWorkflowService
    {
        #region Private variables

        private readonly IWorkflowWorker _workflowWorker;

        private readonly ILogger _logger;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="workflowWorker">Instance of IWorkflowWorker.</param>
        /// <param name="logger">Instance of ILogger.</param>
        internal WorkflowService(IWorkflowWorker workflowWorker, ILogger logger)
        {
            // The throw expression rejects a null worker in the same statement that assigns it.
            _workflowWorker = workflowWorker ?? throw new ArgumentNullException(nameof(workflowWorker));
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            // The logger is checked separately because ForContext is called on it. The stored
            // logger is the one ForContext returns for this type.
            _logger = logger.ForContext(typeof(WorkflowService));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method to retrieve all workflows.
        /// </summary>
        /// <param name="workflowSearchParams">Instance of WorkflowSearchParams.</param>
        /// <returns>A query result of Workflow.</returns>
        public async Task<QueryResult<Workflow>> GetWorkflowsAsync(FilteredQueryParameters workflowSearchParams)
        {
            // Checked outside the try block, so a null argument surfaces as ArgumentNullException
            // and is not wrapped into an ApiException.
            if (workflowSearchParams == null)
                throw new ArgumentNullException(nameof(workflowSearchParams));

            // The parameters object is passed as a structured log property named SearchParams.
            _logger.Debug("GetWorkflowsAsync called with search params: {SearchParams}", workflowSearchParams);

            try
            {
                return await _workflowWorker.GetWorkflowsAsync(workflowSearchParams);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error occurred while getting workflows");
                // The original exception is kept as the inner exception, so its details survive
                // the conversion to ExceptionThrown.
                throw new ApiException(Core.ErrorCode.ExceptionThrown, "Failed to retrieve workflows", e);
            }
        }

        /// <summary>
        /// Method to retrieve a single workflow.
        /// </summary>
        /// <param name="workflowId">Id of workflow to retrieve.</param>
        /// <returns>An instance of Workflow.</returns>
        public async Task<Workflow> GetWorkflowAsync(Guid workflowId)
        {
            _logger.Debug("GetWorkflowAsync called with workflowId: {workflowId}", workflowId);

            try
            {
                // There are no argument checks: any workflowId, including Guid.Empty, goes to the
                // worker, and whatever fails there is wrapped below.
                return await _workflowWorker.GetWorkflowAsync(workflowId);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error occurred while getting workflow {workflowId}", workflowId);
                throw new ApiException(Core.ErrorCode.ExceptionThrown, "Failed to retrieve workflow", e);
            }
        }

        /// <summary>
        /// Method to retrieve a single workflow step.
        /// </summary>
        /// <param name="workflowId">Id of workflow to retrieve.</param>
        /// <param name="workflowStepId">>Id of workflow step to retrieve</param>
        /// <param name="authorId">Id of author</param>
        /// <returns>An instance of WorkflowStep.</returns>
        public async Task<WorkflowStep> GetWorkflowStepAsync(Guid workflowId, Guid workflowStepId, Guid? authorId)
        {
            _logger.Debug("GetWorkflowStepAsync called with workflowId: {workflowId}, workflowStepId: {workflowStepId} and authorId: {authorId}"
                , workflowId
                , workflowStepId
                , authorId);

            try
            {
                // authorId is optional, and a null value is forwarded unchanged to the worker.
                return await _workflowWorker.GetWorkflowStepAsync(workflowId, workflowStepId, authorId);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error occurred while getting workflow step with workflowId: {workflowId}, workflowStepId: {workflowStepId} and authorId: {authorId}"
                    , workflowId
                    , workflowStepId
                    , authorId);
                throw new ApiException(Core.ErrorCode.ExceptionThrown, "Failed to retrieve workflow step", e);
            }
        }

        public async Task<IEnumerable<WorkflowState>> GetWorkflowStepStatesAsync(Guid workflowId, Guid workflowStepId, Guid? authorId)
        {
            _logger.Debug("GetWorkflowStepStatesAsync called with workflowId: {workflowId}, workflowStepId: {workflowStepId} and authorId: {authorId}"
                , workflowId
                , workflowStepId
                , authorId);

            try
            {
                // Calls the worker's GetWorkflowStepStates method and returns the awaited
                // enumerable as the worker produced it.
                return await _workflowWorker.GetWorkflowStepStates(workflowId, workflowStepId, authorId);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error occurred while getting workflow step states with workflowId: {workflowId} and workflowStepId: {workflowStepId}"
                    , workflowId
                    , workflowStepId);
                // The error log lists the workflow and step ids, and the caller receives
                // ExceptionThrown with the original exception inside.
                throw new ApiException(Core.ErrorCode.ExceptionThrown, "Failed to retrieve workflow step states", e);
            }
        }

        #endregion
    }
}
