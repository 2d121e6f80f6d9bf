/*
 * Reads and writes form templates through a remote REST service and keeps a local database copy
 * that serves as a cache when the server can't be reached. Reading one template writes the
 * server's version into the local store before returning it. Lookups by author, work type and form
 * first delete local templates the server no longer returns, and they fall back to the local store
 * on communication failures. Create and update only call the server. Delete calls the server for
 * every id first, then removes the local templates and their values in one save. The REST client
 * is created on first use and shared by all calls.
 */
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Properties;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.FormTemplate;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Faults;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using RestFormTemplate = TalraLio.Rest.Client.Tasks.Models.FormTemplate.FormTemplate;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    internal class FormTemplateDataWorker : WorkerBase<Data.Model.FormTemplate, Model.FormTemplate>, IFormTemplateDataWorker
    {
        private readonly IFormTemplateConverter _formTemplateServiceConverter;
        private readonly ILogger _logger;
        private readonly Lazy<IFormTemplateServiceV1> _formTemplateServiceLoader;

        public FormTemplateDataWorker(IFormTemplateConverter formTemplateServiceConverter, IUnitOfWorkProvider unitOfWorkProvider,
            IConverterProvider converterProvider, IApiClientFactory<IFormTemplateServiceV1> serviceFactory, ILogger logger) : base(unitOfWorkProvider, converterProvider)
        {
            _formTemplateServiceConverter = formTemplateServiceConverter;
            // The factory builds the service client only when a method first reads Value, not in
            // the constructor.
            _formTemplateServiceLoader = new Lazy<IFormTemplateServiceV1>(serviceFactory.Create);
            _logger = logger;
        }

        public async Task<Model.FormTemplate> GetFormTemplate(Guid formTemplateGuid)
        {
            // A successful fetch is written to the local store before it is converted and
            // returned. A failure from the local write is also caught below and, unless its code
            // is one of the two cache codes, is logged and rethrown.
            try
            {
                Data.Model.FormTemplate dataFormTemplate = await RetrieveFormTemplate(formTemplateGuid);
                UpdateLocalFormTemplate(dataFormTemplate);
                return DataToApiModel(dataFormTemplate);
            }
            catch (ApiException ex)
            {
                // DataUnreachable is what RetrieveFormTemplate produces when no answer arrived,
                // and FormTemplateDoesNotExist is kept from the server's ApiException. Both fall
                // through to the local lookup after the catch blocks.
                if (ex.ErrorCode == ErrorCode.DataUnreachable || ex.ErrorCode == ErrorCode.FormTemplateDoesNotExist)
                    _logger.Warn("An error occurred retrieving the form templates from the server. The templates will be retrieved from the cache.");
                else
                {
                    _logger.Error(ex, string.Format("An error occurred retrieving the form template:{0}", formTemplateGuid));
                    throw ex.ToApiException(Resources.FormTemplateDataService_FailedToGetFormTemplate, _logger);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("An error occurred retrieving the form template:{0}", formTemplateGuid));
                throw ex.ToApiException(string.Format(Resources.FormTemplateDataService_FailedToGetFormTemplate, formTemplateGuid), _logger);
            }

            // This is reached only through the warning branch above, and it returns null when the
            // template was never cached locally.
            return GetFormTemplateFromRepository(formTemplateGuid);
        }

        public async Task<Model.QueryResult<FormTemplateRef>> GetFormTemplates(FilteredQueryParameters filteredQueryParams, int locale)
        {
            // Unlike GetFormTemplateInfo, this makes a single server call with no cache fallback.
            // A failed status is logged together with the filter and thrown as an ApiException.
            if (filteredQueryParams == null)
            {
                throw new ArgumentNullException(nameof(filteredQueryParams));
            }

            // The numeric locale is turned into a culture name before the call, as described at
            // GetLocaleFromLcid.
            using var response = await _formTemplateServiceLoader.Value.GetFormTemplates(filteredQueryParams, GetLocaleFromLcid(locale));
            if (!response.IsSuccessStatusCode)
            {
                _logger.Error(response.Error, "Failed to retrieve form templates with filter: {@filter}", filteredQueryParams);
                throw new ApiException("Unable to retrieve form templates", response.Error);
            }

            // The total comes from the X-Total-Count header, not from the page length. A header of
            // 42 gives 42 even if this page holds 10 items, and a missing header gives 0.
            int totalCount = response.Headers.TryGetValues("X-Total-Count", out var values) ? int.Parse(values.FirstOrDefault() ?? "0") : 0;

            return new Model.QueryResult<FormTemplateRef>(
                response.Content.Select(_formTemplateServiceConverter.ConvertToApiModel).ToArray(),
                totalCount);
        }

        public async Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo(FilteredQueryParameters filteredQueryParams, Guid authorGuid, Guid worktypeId, Guid formId)
        {
            try
            {
                // Every page is gathered through GetAllPagedResults, with the locale fixed to
                // en-GB regardless of the caller.
                List<FormTemplateReference> results = await GetAllPagedResults((q) => _formTemplateServiceLoader.Value.GetFormTemplates(q, "en-GB"), filteredQueryParams, _logger);
                    
                IEnumerable<FormTemplateRef> formTemplateRefs = results.Select(_formTemplateServiceConverter.ConvertToApiModel);

                // Local templates for this author, work type and form that the server did not
                // return are deleted here, before the list is returned.
                RemoveInvalidFormTemplates(formTemplateRefs, authorGuid, worktypeId, formId);

                return results.Select(_formTemplateServiceConverter.ConvertToApiModel);
            }
            catch (EndpointNotFoundException)
            {
                _logger.Warn("An error occurred retrieving the form templates from the server. The templates will be retrieved from the cache.");
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.CommunicationError)
            {
                _logger.Warn("An error occurred retrieving the form templates from the server. The templates will be retrieved from the cache.");
            }
            catch (FaultException<ServiceFault> ex)
            {
                // A fault code that is not defined in ErrorCode stays Unspecified rather than
                // being cast to an undefined enum value, so it takes the rethrow branch.
                var errorCode = ErrorCode.Unspecified;
                if (Enum.IsDefined(typeof(ErrorCode), ex.Detail.ErrorCode))
                {
                    errorCode = (ErrorCode)ex.Detail.ErrorCode;
                }
                if (errorCode == ErrorCode.DataUnreachable)
                    _logger.Warn("An error occurred retrieving the form templates from the server. The templates will be retrieved from the cache.");
                else
                {
                    _logger.Error(ex, "An error occurred retrieving the form template");
                    throw ex.ToApiException(Resources.FormTemplateDataService_FailedToGetFormTemplate, _logger);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "An error occurred retrieving the form template");
                throw ex.ToApiException(Resources.FormTemplateDataService_FailedToGetFormTemplate, _logger);
            }

            // This is reached only after one of the three warning branches. It filters the cache
            // by the same author, work type and form, and returns name, id and creator ordered by
            // name.
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var repository = uow.GetRepository<Data.Model.FormTemplate>();
                return repository.GetAll().Where(
                    x =>
                        x.AuthorId == authorGuid && x.WorkTypeId == worktypeId &&
                        x.FormId == formId)
                     .Select(y =>
                        new FormTemplateRef() { FormTemplateName = y.FormTemplateName, Id = y.Id, CreatedBy = y.CreatedBy })
                     .OrderBy(x => x.FormTemplateName).ToList();
            }
        }

        public async Task<Model.FormTemplate> CreateFormTemplate(Model.FormTemplate formTemplate)
        {
            // The domain model is converted to the REST request shape. A failed response is first
            // checked for a name conflict, then reported as a general save error.
            var request = _formTemplateServiceConverter.ConvertToRestModel(formTemplate);

            using var response = await _formTemplateServiceLoader.Value.CreateFormTemplate(request);
            if (!response.IsSuccessStatusCode)
            {
                HandleDuplicateNameError(response);
                throw response.Error.ToApiException(Resources.FormTemplateDataService_UnableToSaveFormTemplate, _logger);
            }

            return _formTemplateServiceConverter.ConvertToApiModel(response.Content);
        }

        private void HandleDuplicateNameError(Refit.IApiResponse<RestFormTemplate> response)
        {
            // HTTP 409 is read as a duplicate name and thrown as FormTemplateAlreadyExists. Any
            // other status returns here, so the caller throws its general error.
            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new ApiException(ErrorCode.FormTemplateAlreadyExists, Resources.FormTemplateDataService_FormTemplateAlreadyExists);
            }
        }

        public async Task<Model.FormTemplate> UpdateFormTemplate(Model.FormTemplate formTemplate)
        {
            // The current server copy is read first so that its ETag can be sent with the update.
            // If that read fails, no update is attempted.
            using var getResponse = await _formTemplateServiceLoader.Value.GetFormTemplate(formTemplate.Id);
            if (!getResponse.IsSuccessStatusCode)
            {
                throw getResponse.Error.ToApiException(Resources.FormTemplateDataService_FailedToGetFormTemplate, _logger);
            }

            var request = _formTemplateServiceConverter.ConvertToRestModel(formTemplate);

            using var response = await _formTemplateServiceLoader.Value.UpdateFormTemplate(formTemplate.Id, request, getResponse.Headers.ETag.Tag);
            response.AssertFailure("Update Form Template failed.", _logger);

            return _formTemplateServiceConverter.ConvertToApiModel(response.Content);
        }

        public async Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds)
        {
            // Every template is deleted on the server before the local copies are removed, all in one
            // save at the end: if a server delete fails partway through, no local copy is removed. The
            // server calls are awaited before the (writable) unit of work is taken, whose lock belongs
            // to the thread that takes it.
            foreach (Guid formTemplateId in formTemplateIds)
            {
                using var response = await _formTemplateServiceLoader.Value.DeleteFormTemplate(formTemplateId);
                if (!response.IsSuccessStatusCode)
                {
                    _logger.Error(response.Error, "Failed to delete form template {FormTemplateId}", formTemplateId);
                    throw response.Error.ToApiException(Resources.FormTemplateDataService_UnableToDeleteFormTemplate, _logger);
                }
            }

            using (var uow = UowProvider.GetUnitOfWork())
            {
                var formTemplateRepository = uow.GetRepository<Data.Model.FormTemplate>();
                var formTemplateValueRepository = uow.GetRepository<Data.Model.FormTemplateValue>();

                foreach (Guid formTemplateId in formTemplateIds)
                {
                    // A template with no local copy yields null, which DeleteLocalFormTemplate
                    // ignores, so ids known only to the server are skipped locally.
                    Data.Model.FormTemplate formTemplate = formTemplateRepository.GetAll().FirstOrDefault(x => x.Id == formTemplateId);
                    DeleteLocalFormTemplate(formTemplate, formTemplateRepository, formTemplateValueRepository);
                }

                uow.Save();
            }
        }

        private async Task<Data.Model.FormTemplate> RetrieveFormTemplate(Guid formTemplateId)
        {
            RestFormTemplate apiResponseModel;

            // Any exception from the request or the response check is turned by the catch below
            // into an ApiException carrying a derived code.
            try
            {
                using (var response = await _formTemplateServiceLoader.Value.GetFormTemplate(formTemplateId))
                {
                    response.AssertFailure("Task api request failed", _logger);
                    apiResponseModel = response.Content;
                }
            }
            catch (Exception exception)
            {
                // The inner exception is logged when one exists. A request that got no answer
                // (CommunicationError, or a transport failure) becomes DataUnreachable; otherwise
                // the error code of an ApiException (outer first, then inner) is kept, or it
                // becomes Unknown. GetFormTemplate relies on this code to decide whether to use
                // the cache.
                Exception ex = exception.InnerException ?? exception;
                var apiEx = exception as ApiException ?? ex as ApiException;
                // For example, an HttpRequestException wrapped as the inner exception of another
                // exception still counts as unreachable and gives DataUnreachable. An ApiException
                // with FormTemplateDoesNotExist keeps that code.
                var unreachable = apiEx?.ErrorCode == ErrorCode.CommunicationError || exception is HttpRequestException || ex is HttpRequestException;
                var errorCode = unreachable ? ErrorCode.DataUnreachable : apiEx?.ErrorCode ?? ErrorCode.Unknown;

                _logger.Error(ex, "An error occurred while retrieving form template: {formTemplateId}.", formTemplateId);
                throw new ApiException(errorCode, "Failed to retrieve form template. Please see logs for more details.");
            }

            // Conversion to the data model happens only after a response that passed the check.
            return _formTemplateServiceConverter.ConvertToDataModel(apiResponseModel);
        }

        private Model.FormTemplate GetFormTemplateFromRepository(Guid formTemplateGuid)
        {
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var repository = uow.GetRepository<Data.Model.FormTemplate>();

                var dataFormTemplate = repository.GetAll().FirstOrDefault(x => x.Id == formTemplateGuid);
                return dataFormTemplate == null ? null : DataToApiModel(dataFormTemplate);
            }
        }

        private void UpdateLocalFormTemplate(Data.Model.FormTemplate formTemplate)
        {
            // A null template writes nothing.
            if (formTemplate == null)
            {
                return;
            }

            using (var uow = UowProvider.GetUnitOfWork())
            {
                var formTemplateAttributeRepository = uow.GetRepository<Data.Model.FormTemplateValue>();

                // Attribute rows are matched by name within this template. If the local names are
                // A, B, C and the server sends A, C, D, row B is deleted and A, C, D are added or
                // updated, all in the one Save below.
                var updatedFields = formTemplate.FormTemplateAttributes.Select(x => x.Name).ToList();
                var deletedFields = formTemplateAttributeRepository.GetAll().Where(x => x.FormTemplateId == formTemplate.Id).Where(x => !updatedFields.Contains(x.Name));
                formTemplateAttributeRepository.DeleteAll(deletedFields);

                foreach (var templateValue in formTemplate.FormTemplateAttributes)
                {
                    formTemplateAttributeRepository.AddOrUpdate(templateValue);
                }

                var formTemplateRepository = uow.GetRepository<Data.Model.FormTemplate>();
                // The template row is written after its attributes, in the same unit of work and
                // the same Save.
                formTemplateRepository.AddOrUpdate(formTemplate);
                uow.Save();
            }
        }

        private void DeleteLocalFormTemplate(Data.Model.FormTemplate formTemplate, IRepository<Data.Model.FormTemplate> formTemplateRepository, IRepository<Data.Model.FormTemplateValue> formTemplateValueRepository)
        {
            // A null template is a no-op. The template's values are deleted before the template
            // itself, and nothing is saved here, so the caller's Save commits both.
            if (formTemplate != null)
            {
                var formValues = formTemplateValueRepository.GetAll().Where(x => x.FormTemplateId == formTemplate.Id);
                if (formValues.Any())
                {
                    foreach (Data.Model.FormTemplateValue formTemplateValue in formValues)
                    {
                        formTemplateValueRepository.Delete(formTemplateValue);
                    }
                }

                formTemplateRepository.Delete(formTemplate);
            }
        }

        private void RemoveInvalidFormTemplates(IEnumerable<FormTemplateRef> formTemplateRefList, Guid authorGuid, Guid worktypeId, Guid formId)
        {
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var formTemplateRepository = uow.GetRepository<Data.Model.FormTemplate>();
                var formTemplateValueRepository = uow.GetRepository<Data.Model.FormTemplateValue>();

                // The matching local templates are copied into a list before any delete runs. For
                // example, local ids 1, 2 and 3 with server refs 1 and 3 delete only template 2
                // and its values.
                var formTemplates = formTemplateRepository.GetAll().Where(x => x.WorkTypeId == worktypeId && x.AuthorId == authorGuid && x.FormId == formId).ToList();

                var deletedTemplates = formTemplates.Where(x => formTemplateRefList.All(s => s.Id != x.Id));

                foreach (Data.Model.FormTemplate deletedTemplate in deletedTemplates)
                {
                    DeleteLocalFormTemplate(deletedTemplate, formTemplateRepository, formTemplateValueRepository);
                }

                uow.Save();
            }
        }

        private static string GetLocaleFromLcid(int locale)
        {
            try
            {
                // An LCID of zero or below, or one the runtime doesn't know, falls back to the
                // current UI culture's name. For example, 2057 gives en-GB.
                if (locale > 0)
                {
                    var info = new CultureInfo(locale);
                    return info.Name;
                }
            }
            catch (CultureNotFoundException)
            { }

            return CultureInfo.CurrentUICulture.Name;
        }
    }
}
