/*
 * Loads form definitions and form-instance JSON, preferring a fresh copy from the remote form
 * service while the session is active and falling back to the local database otherwise.
 * GetFormDefinitionById refreshes the stored form through UpdateFormInRepository and then reads
 * the highest stored version. GetFormDefinitionJsonByInstanceId returns cached instance JSON, or
 * fetches, reshapes and caches it through GetFormFromService. Both remote paths go through
 * RetrieveForm, which blocks on the async API call and converts the reply. The static helpers edit
 * only the profiling page, section and control container of a fetched form, and they run before
 * the form is serialized.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using static TalraLio.NetCommon.Forms;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using Form = TalraLio.Services.Common.Model.Form;
using FormControlProperty = TalraLio.Services.Common.Model.FormControlProperty;
using FormDM = TalraLio.Client.API.Data.Model.Form;
using Task = System.Threading.Tasks.Task;
using Profiling = TalraLio.NetCommon.Forms.Profiling;

namespace TalraLio.Client.API.Services.Workers
{
    internal class FormWorker : WorkerBase<FormDM, TalraLio.Client.API.Model.Form>, IFormWorker
    {
        private readonly IFormConverter _formConverter;
        private readonly ILogger _logger;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IApiClientFactory<IFormServiceV1> _apiClientFactory;

        public FormWorker(IFormConverter formConverter, IUnitOfWorkProvider unitOfWorkProvider, IConverterProvider converterProvider, ILogger logger, IDateTimeWrapper dateTimeWrapper, IJsonSerializer jsonSerializer, IApiClientFactory<IFormServiceV1> apiClientFactory)
            : base(unitOfWorkProvider, converterProvider)
        {
            this._formConverter = formConverter;
            this._logger = logger;
            this._dateTimeWrapper = dateTimeWrapper ?? throw new ArgumentNullException(nameof(dateTimeWrapper));
            this._jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            this._apiClientFactory = apiClientFactory ?? throw new ArgumentNullException(nameof(apiClientFactory)); ;
        }

        public Model.Form GetFormDefinitionById(Guid formId, ISessionInfo sessionInfo)
        {
            if (sessionInfo is null)
            {
                throw new ArgumentNullException(nameof(sessionInfo));
            }

            using (var unitOfWork = UowProvider.GetUnitOfWork(true, false))
            {
                var repo = unitOfWork.GetRepository<FormDM>();

                // Only an active session contacts the server; any other state reads the stored
                // copy as it is. Refresh failures that UpdateFormInRepository only logs still let
                // the cached read below go ahead.
                if (sessionInfo.State == TalraLio.Client.API.Comms.Session.States.State.Active)
                {
                    this.UpdateFormInRepository(formId, repo, unitOfWork);
                }

                // Get the form based on the id, which is the most recent version.
                // grab the latest version so that it's up to date.
                var dataForm = repo.GetAll().Where(f => f.Id == formId).OrderByDescending(x => x.Version)
                    .FirstOrDefault();

                // When neither the refresh nor an earlier save stored this id, the caller gets
                // null rather than an exception.
                if (dataForm is null)
                {
                    return null;
                }

                return DataToApiModel(dataForm);
            }
        }

        public Form RetrieveForm(Guid? formId, Guid? instanceId)
        {
            // Create the API
            var formApiClient = _apiClientFactory.Create();

            // Task.Run starts the async call on the thread pool, so its continuations never need
            // the thread that is blocked here. GetAwaiter().GetResult() rethrows the original
            // exception rather than an AggregateException. The using disposes the response once
            // its content has been converted.
            using var apiResponse = Task.Run(() => formApiClient.GetForm(formId, instanceId)).GetAwaiter().GetResult();

            if (apiResponse.IsSuccessStatusCode is false)
            {
                // An error object carried by the response is rethrown with its own type; only when
                // there is none is a generic ApiException built from the status code and reason
                // phrase.
                if (apiResponse.Error is not null)
                {
                    throw apiResponse.Error;
                }

                throw new ApiException(
                    $"Get form failed, statusCode: {apiResponse.StatusCode}, reasonPhrase: {apiResponse.ReasonPhrase}");
            }

            // Callers pass one of the two ids: GetFormDefinitionById passes only the form id, and
            // GetFormFromService passes only the instance id.
            return _formConverter.ConvertApiFormIntoServiceForm(apiResponse.Content);

        }

        public string GetFormDefinitionJsonByInstanceId(Guid id, ISessionInfo sessionInfo)
        {
            if (sessionInfo is null)
            {
                throw new ArgumentNullException(nameof(sessionInfo));
            }

            string result = null;

            using (var unitOfWork = UowProvider.GetUnitOfWork(true, false))
            {
                var repo = unitOfWork.GetRepository<FormInstance>();
                var formInstance = repo.GetById(id);

                // An instance missing from the local store can be fetched only while online;
                // offline it fails with FormNotFound.
                if (formInstance is null)
                {
                    if (sessionInfo.State != TalraLio.Client.API.Comms.Session.States.State.Active)
                    {
                        throw new ApiException(ErrorCode.FormNotFound);
                    }

                    result = GetFormFromService(id, repo);
                }
                else
                {
                    // The profiling instance is fetched again whenever the session is active, even
                    // when cached, so the stored JSON is replaced by a freshly reshaped copy;
                    // every other cached instance is served from the store.
                    if (id == Profiling.InstanceId &&
                        sessionInfo.State == TalraLio.Client.API.Comms.Session.States.State.Active)
                    {
                        result = GetFormFromService(id, repo);
                    }
                    else
                    {
                        result = formInstance.FormJSON;
                        
                        // Reading from the cache stamps LastAccessed with the current UTC time and
                        // marks the row for update.
                        formInstance.LastAccessed = _dateTimeWrapper.UtcNow;
                        repo.Update(formInstance);
                    }
                }

                // One Save commits whichever change was made: the row added or updated by
                // GetFormFromService, or the LastAccessed stamp. If an exception is thrown
                // earlier, nothing is saved.
                unitOfWork.Save();
            }

            return result;
        }

        private string GetFormFromService(Guid id, IRepository<FormInstance> formInstanceRepository)
        {
            // The three edits must run before serialization so the cached JSON holds the altered
            // form. The work-type control is removed by its Id, while the other two helpers find
            // their controls by SourceId or by CustomAttributeName.
            var form = RetrieveForm(null, id);
            RemoveWorkTypeSection(form);
            UpdateParentAndChildTypeIfFreeText(form);
            UpdateProfilingDateType(form);
            var json = _jsonSerializer.Serialize(form);

            // The row is keyed by the InstanceId the service returns, not by the id argument, and
            // it is only staged here; the caller's unit of work saves it.
            var dbFormInstance = new FormInstance
            {
                Id = form.InstanceId,
                FormJSON = json,
                LastAccessed = _dateTimeWrapper.UtcNow,
            };
            // Setting Deleted to false means an existing row flagged as deleted is stored as not
            // deleted by AddOrUpdate.
            dbFormInstance.Deleted = false;

            formInstanceRepository.AddOrUpdate(dbFormInstance);

            return json;
        }

        /// <summary>
        /// Removes the work type control container from the form.
        /// </summary>
        /// <param name="form">The form to update.</param>
        private static void RemoveWorkTypeSection(Form form)
        {
            // A missing level at any point yields null, and the form is left unchanged.
            // SingleOrDefault throws InvalidOperationException if two pages, sections or
            // containers share the searched id.
            var controlContainer = form?.Pages?
                .SingleOrDefault(y => y.Id == Profiling.PageId)?.Sections?
                .SingleOrDefault(y => y.Id == Profiling.SectionId)
                ?.ControlContainers?.SingleOrDefault(y => y.Id == Profiling.ControlContainerId);
            
            if (controlContainer?.Controls == null)
            {
                return;
            }

            // The filter builds a new list that replaces the collection, rather than removing
            // items in place.
            controlContainer.Controls = controlContainer.Controls.Where(x => x.Id != Profiling.Sources.WorkTypeId).ToList();
        }

        /// <summary>
        /// Updates the type of the free text parent and child control to make it easier to create the controls in WPF.
        /// </summary>
        /// <param name="form">The form to update.</param>
        private static void UpdateParentAndChildTypeIfFreeText(Form form)
        {
            // The same lookup path is walked separately for each control; two controls sharing a
            // source id would make SingleOrDefault throw.
            var freeTextChild = form?.Pages?
                .SingleOrDefault(y => y.Id == Profiling.PageId)?.Sections?
                .SingleOrDefault(y => y.Id == Profiling.SectionId)?.ControlContainers?
                .SingleOrDefault(y => y.Id == Profiling.ControlContainerId)?.Controls?
                .SingleOrDefault(x => x.SourceId == Profiling.Sources.FreeTextChildId);

            var freeTextParent = form?.Pages?
                .SingleOrDefault(y => y.Id == Profiling.PageId)?.Sections?
                .SingleOrDefault(y => y.Id == Profiling.SectionId)?.ControlContainers?
                .SingleOrDefault(y => y.Id == Profiling.ControlContainerId)?.Controls?
                .SingleOrDefault(x => x.SourceId == Profiling.Sources.FreeTextParentId);
            
            // Either control may be absent, and each one is retyped on its own.
            if (freeTextChild != null)
            {
                freeTextChild.Type = (int)ControlType.FreeText;
            }

            if (freeTextParent != null)
            {
                freeTextParent.Type = (int)ControlType.FreeText;
            }
        }

        /// <summary>
        /// Updates the profiling date type to be a date control instead of a date/time control.
        /// </summary>
        /// <param name="form">The form.</param>
        private static void UpdateProfilingDateType(Form form)
        {
            // The date control is found by its custom attribute name rather than by id or source
            // id.
            var profilingDateControl = form?.Pages?
                .SingleOrDefault(y => y.Id == Profiling.PageId)?.Sections?
                .SingleOrDefault(y => y.Id == Profiling.SectionId)?.ControlContainers?
                .SingleOrDefault(y => y.Id == Profiling.ControlContainerId)?.Controls?
                .SingleOrDefault(x => x.CustomAttributeName == "profiling_datetime");
            
            if (profilingDateControl is null)
            {
                return;
            }

            profilingDateControl.Type = (int)ControlType.Date;
            // The new display-mode entry is added alongside any existing properties; a null list
            // is replaced by a new list holding only this entry.
            var formControlProperty = new FormControlProperty {PropertyName = TalraLio.NetCommon.Forms.DisplayModeProperty, Value = "Date"};

            if (profilingDateControl.Properties is null)
            {
                profilingDateControl.Properties = new List<FormControlProperty> { formControlProperty };
            }
            else
            {
                profilingDateControl.Properties.Add(formControlProperty);
            }
        }

        private void UpdateFormInRepository(Guid formId, IRepository<FormDM> formRepository, IUnitOfWork uow)
        {
            try
            {
                // Only the form id is passed, so the service looks the form up by definition
                // rather than by instance.
                var serviceForm = this.RetrieveForm(formId, null);

                if (serviceForm != null)
                {
                    var modelForm = _formConverter.ConvertServicesFormIntoForm(serviceForm);

                    // Deleting the stored profiling form first makes the fresh copy replace its
                    // whole page tree instead of being merged into it.
                    ClearoutFormIfProfiling(formRepository, uow, modelForm);

                    formRepository.AddOrUpdate(modelForm);
                    // This Save runs inside the caller's unit of work, so the refreshed form is
                    // already committed when GetFormDefinitionById queries for the newest version.
                    uow.Save();
                }
            }
            catch (EndpointNotFoundException ex)
            {
                // An unreachable endpoint is logged only as a warning, and the caller continues
                // with the cached form.
                _logger.Warn(ex,
                    $"An error occurred retrieving the form definition for the form from the server:{formId}{Environment.NewLine}The form will be retrieved from the cache.");
            }
            catch (FaultException<ServiceFault> fex)
            {
                // A numeric code not defined in ErrorCode falls back to Unknown. For example, an
                // undefined code leads to the else branch and an ApiException carrying Unknown.
                var ec = ErrorCode.Unknown;
                if (Enum.IsDefined(typeof(ErrorCode), fex.Detail.ErrorCode))
                {
                    ec = (ErrorCode)fex.Detail.ErrorCode;
                }

                // Of the typed service faults, only FormNotFound is tolerated and falls back to
                // the cache; every other code is logged and thrown as an ApiException.
                if (ec == ErrorCode.FormNotFound)
                {
                    _logger.Warn(fex,
                        $"An error occurred retrieving the form definition for the form from the server:{formId}{Environment.NewLine}The form will be retrieved from the cache.");
                }
                else
                {
                    _logger.Error(fex, $"An error occurred retrieving the form definition for the form:{formId}");
                    throw new ApiException(ec);
                }
            }
            catch (FaultException fe)
            {
                // This catch follows the typed one because FaultException<ServiceFault> derives
                // from FaultException. Untyped faults are treated like an unreachable endpoint.
                _logger.Warn(fe,
                    $"An error occurred retrieving the form definition for the form from the server:{formId}{Environment.NewLine}The form will be retrieved from the cache.");
            }
            catch (Exception ex)
            {
                // Any other failure is logged and replaced by an ApiException carrying
                // UnhandledException, which ends the GetFormDefinitionById call.
                _logger.Error(ex, $"An occurred retrieving the form definition for the form:{formId}");
                throw new ApiException(ErrorCode.UnhandledException);
            }
        }

        private static void ClearoutFormIfProfiling(IRepository<FormDM> formRepository, IUnitOfWork uow, FormDM modelForm)
        {
            // Only the profiling form's id triggers the delete; other forms go straight to
            // AddOrUpdate.
            if (modelForm.Id == Profiling.Id)
            {
                // if this is the profiling form, remove the stored copy from the db before the new one is added
                var oldProfilingForm = formRepository.GetAll().Include(f => f.Pages
                                       .Select(p => p.Sections
                                       .Select(s => s.ControlContainers
                                       .Select(cc => cc.Controls
                                       .Select(c => c.Properties)))))
                    .Include(f => f.FormTitleSettings)
                    .FirstOrDefault(f => f.Id == modelForm.Id);

                // On the first download there is no stored copy, so nothing is deleted.
                if (oldProfilingForm is not null)
                {
                    formRepository.Delete(oldProfilingForm);
                    // The delete is saved at once, before AddOrUpdate stages the new copy, so the
                    // two changes never share a save.
                    uow.Save();
                }
            }
        }
    }
}
