/*
 * Form template operations over the form template worker: get, create and update a template, list
 * template refs for an author, work type and form, search templates, and delete by id. Most
 * methods first call VerifyOnline outside the try block, so whatever it throws reaches the caller
 * unconverted. The worker call is then awaited inside a try whose filter lets ApiException pass
 * through and turns any other exception into an ApiException with a method-specific message and
 * the logger. GetFormTemplateInfo and DeleteFormTemplates skip the connectivity check and go
 * straight to the worker.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using AutoMapper;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Factory;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services
{
    internal class FormTemplateDataService : IFormTemplateDataService
    {
        private readonly IServerConnectivityChecker _serverConnectivityChecker;
        private readonly IFormTemplateDataWorker _formTemplateDataWorker;
        private readonly ILogger _logger;

        public FormTemplateDataService(              
            IServerConnectivityChecker serverConnectivityChecker,
            IFormTemplateDataWorker formTemplateDataWorker,
            ILogger logger)            
        {
            // Each dependency is required; the null-coalescing throw rejects a missing one during
            // construction.
            _formTemplateDataWorker = formTemplateDataWorker ?? throw new ArgumentNullException(nameof(formTemplateDataWorker));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _serverConnectivityChecker = serverConnectivityChecker ?? throw new ArgumentNullException(nameof(serverConnectivityChecker));
        }
        public async Task<FormTemplate> GetFormTemplate(Guid formTemplateId)
        {
            _serverConnectivityChecker.VerifyOnline();

            try
            {
                // The exception filter is evaluated before unwinding, so an ApiException from the
                // worker never enters the catch and keeps its original stack.
                return await _formTemplateDataWorker.GetFormTemplate(formTemplateId);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to Get Encore Forms. Please see event logs for more details.", _logger);
            }
        }

        public async Task<FormTemplate> CreateFormTemplate(FormTemplate formTemplate)
        {
            // Null is rejected before the connectivity check, so a null template throws
            // ArgumentNullException even when offline.
            if (formTemplate == null)
            {
                throw new ArgumentNullException(nameof(formTemplate));
            }

            _serverConnectivityChecker.VerifyOnline();

            try
            {
                return await _formTemplateDataWorker.CreateFormTemplate(formTemplate);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to create form template. Please see event logs for more details.", _logger);
            }
        }

        public async Task<FormTemplate> UpdateFormTemplate(FormTemplate formTemplate)
        {
            // As in CreateFormTemplate, the argument check comes before the connectivity check.
            if (formTemplate == null)
            {
                throw new ArgumentNullException(nameof(formTemplate));
            }

            _serverConnectivityChecker.VerifyOnline();

            try
            {
                return await _formTemplateDataWorker.UpdateFormTemplate(formTemplate);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to update form template. Please see event logs for more details.", _logger);
            }
        }

        public async Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo(FilteredQueryParameters filteredQueryParams ,Guid authorGuid, Guid worktypeId, Guid formId)
        {            
            try
            {
                // No VerifyOnline call precedes this request, so an offline state shows up only as
                // whatever the worker throws, converted below unless it is already an
                // ApiException.
                return await _formTemplateDataWorker.GetFormTemplateInfo(filteredQueryParams,authorGuid, worktypeId, formId);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to Get Encore Form Ref List. Please see event logs for more details.", _logger);
            }
        }

        public async Task<QueryResult<FormTemplateRef>> GetFormTemplates(FilteredQueryParameters filteredQueryParams, int locale)
        {
            _serverConnectivityChecker.VerifyOnline();

            try
            {
                // locale is an int passed through unchanged with the query parameters, and the
                // worker returns the page of results as a QueryResult.
                return await _formTemplateDataWorker.GetFormTemplates(filteredQueryParams, locale);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to get Form Template Ref search results. Please see event logs for more details.", _logger);
            }
        }

        public async Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds)
        {
            try
            {
                // The ids go to the worker in a single call; a null or empty sequence is not
                // checked here.
                await _formTemplateDataWorker.DeleteFormTemplates(formTemplateIds);
            }
            catch (Exception e) when (!(e is ApiException))
            {
                throw e.ToApiException("Failed to delete Encore forms. Please see event logs for more details.", _logger);
            }
        }
    }
}
