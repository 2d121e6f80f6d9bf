using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Validation;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Logging;
using Unity;
using static TalraLio.NetCommon.Forms;
using TalraLio.Client.Forms.Properties;

namespace TalraLio.Client.Forms
{
    /// <summary>
    /// This class provides the set of functionalities required to manage a form
    /// </summary>
    /// <seealso cref="TalraLio.Client.Forms.Interfaces.IFormController" />
    public class FormController : IFormController
    {
        /// <summary>
        /// Responsible for the generation of forms
        /// </summary>
        private readonly IFormFactory _formFactory;

        /// <summary>
        /// Generates custom attributes for the form
        /// </summary>
        private readonly ICustomAttributeProvider _customAttributeProvider;

        /// <summary>
        /// Validates the form
        /// </summary>
        private readonly IFormFieldValidator _formFieldValidator;

        /// <summary>
        /// Updates Form Field value with  custom attribute value  in case of blank form
        /// </summary>
        private readonly IFormFieldUpdaterProvider _formFieldUpdaterProvider;

        /// <summary>
        /// Contains a reference to all the form fields in the control
        /// </summary>
        private List<IFormField> _formFields;

        /// <summary>
        /// The current form id
        /// </summary>
        private Guid _currentFormId;

        /// <summary>
        /// The current form instance Id
        /// </summary>
        private Guid _currentFormInstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormController" /> class.
        /// </summary>
        /// <param name="formDataProvider">The form data provider.</param>
        /// <param name="searchDataProviderFactory">Data provider for profiling search controls and possible search results</param>
        /// <param name="manager">The manager.</param>
        public FormController(IFormDataProvider formDataProvider, ISearchDataProviderFactory searchDataProviderFactory, IMultipleChoiceFieldViewModelManager manager)
            : this(
                new FormFactory(formDataProvider, searchDataProviderFactory, manager),              
                new CustomAttributeProvider(),                
                new FormFieldValidator(),
                null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormController" /> class.
        /// </summary>
        /// <param name="formFactory">Factory for the generation of forms</param>
        /// <param name="customAttributeProvider">Provider of custom attributes for the form</param>
        /// <param name="formFieldValidator">The form field validator.</param>
        /// <param name="formFieldUpdaterProvider">the form field updater provider.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Parameter formFactory cannot be null
        /// or
        /// customAttributeProvider cannot be null
        /// or
        /// formFieldValidator cannot be null
        /// </exception>
        [InjectionConstructor]
        public FormController(IFormFactory formFactory, ICustomAttributeProvider customAttributeProvider, IFormFieldValidator formFieldValidator, IFormFieldUpdaterProvider formFieldUpdaterProvider)
        {
            // The updater provider is not checked, and the convenience constructor passes null for
            // it.
            if (formFactory == null)
            {
                throw new ArgumentNullException("formFactory");
            }

            if (customAttributeProvider == null)
            {
                throw new ArgumentNullException("customAttributeProvider");
            }

            if (formFieldValidator == null)
            {
                throw new ArgumentNullException("formFieldValidator");
            }

            _formFactory = formFactory;
            _formFields = new List<IFormField>();
            _customAttributeProvider = customAttributeProvider;
            _formFieldValidator = formFieldValidator;
            _formFieldUpdaterProvider = formFieldUpdaterProvider;
        }

        /// <summary>
        /// Creates a form view model from the instance Id
        /// </summary>
        /// <param name="formInstanceId"> Previously generated form instance Id </param>
        /// <returns> The form view model </returns>
        public IFormViewModel CreateFormInstance(Guid formInstanceId)
        {
            try
            {
                // Replaces the field list with the fields of the new form; earlier fields are
                // dropped.
                IFormViewModel formViewModel = _formFactory.GenerateFormById(formInstanceId, out _formFields, false, true);

                _currentFormId = formViewModel.Id;
                _currentFormInstanceId = formViewModel.InstanceId;

                return formViewModel;
            }
            catch (Exception e)
            {
                throw new FormsException(string.Format("It has not been possible to create a form with instance id {0}", formInstanceId), e);
            }
        }

        /// <summary>
        /// Executes a form creation asynchronously.
        /// </summary>
        /// <param name="formGuid">The form unique identifier.</param>
        /// <param name="token">The cancellation token</param>
        /// <param name="customAttributesValues">The custom attributes.</param>
        /// <param name="isReadOnly">Whether fields are read only</param>
        /// <param name="isFormInstanceId">A flag to indicate whether the formGuid is a instance Id</param>
        /// <returns>The task generated by this request</returns>
        public async Task CreateFormAsync(Guid formGuid, ICancellationToken token, IDictionary<string, string> customAttributesValues = null, bool isReadOnly = false, bool isFormInstanceId = false)
        {
            // Clears the previous form first, so a failed or cancelled load leaves no stale fields
            // or ids behind.
            Reset();
            // The guid is recorded as instance id or form id until generation supplies both.
            if (isFormInstanceId)
            {
                _currentFormInstanceId = formGuid;
            }
            else
            {
                _currentFormId = formGuid;
            }

            // Generation runs on a worker thread; errors are turned into an error view model
            // rather than thrown.
            var formViewModel = await GetFormAsync(formGuid, token, customAttributesValues, isReadOnly, isFormInstanceId);

            // Handlers are skipped after cancellation, and the initial data snapshot is taken only
            // once a handler has seen the form.
            if (this.OnFormCreated != null && !token.IsCancellationRequested)
            {
                this.OnFormCreated(this, formViewModel);
                // This snapshot is the baseline for later comparison of changes.
                if (_currentFormId != Guid.Empty)
                {
                    this.InitialFormData = this.GetFormData();
                }
            }
        }

        /// <summary>
        /// Generates the form data.
        /// </summary>
        /// <returns>A list of <see cref="CustomAttribute" /> instances generated from the concrete form fields</returns>
        public IDictionary<string, string> GetFormData()
        {
            try
            {
                // The form id is empty after Reset or after a failed load, so data cannot be read
                // from those states.
                if (_currentFormId == Guid.Empty)
                {
                    throw new FormsException("An attempt was made to generate custom attributes when no form has been generated.");
                }

                return _customAttributeProvider.Generate(_formFields, _currentFormInstanceId);
            }
            catch (FormsException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new FormsException("It has not been possible to generate custom attributes for this form", e);
            }
        }

        /// <summary>
        /// Gets the field data of given form field Id
        /// </summary>
        /// <param name="fieldId">The Id of the field to get value for</param>
        /// <returns>The field value</returns>
        public string GetValueForFormField(Guid fieldId)
        {
            IFormField formField = _formFields.FirstOrDefault(x => x.Id == fieldId);

            if (formField == null)
            {
                // An unknown field id yields an empty string, not an error.
                return string.Empty;
            }

            return formField.CustomProfilingFieldValue;
        }

        /// <summary>
        /// Validates the current form based on the conditions in the <see cref="IValidationContext" />.
        /// </summary>
        /// <param name="validationContext">The validation context.</param>
        /// <returns>
        /// A value indicating whether the form is valid or not
        /// </returns>
        public bool ValidateCurrentForm(IValidationContext validationContext)
        {
            try
            {
                return _formFieldValidator.ValidateFormFields(_formFields, validationContext);
            }
            catch (Exception e)
            {
                throw new FormsException("It has not been possible to validate the form", e);
            }
        }

        /// <summary>
        /// Accepts all of the changes that are currently pending
        /// </summary>
        public void AcceptPendingChanges()
        {
            _formFields.ForEach(x => x.AcceptPendingChanges());
        }

        /// <summary>
        /// Update form field data with given custom attribute values
        /// </summary>
        /// <param name="customAttributesValues">The field custom attributes values</param>
        /// <param name="isReadOnly">isReadOnly</param>
        public void UpdateFormFields(IDictionary<string, string> customAttributesValues = null, bool isReadOnly = false)
        {
            if (customAttributesValues == null)
            {
                customAttributesValues = new Dictionary<string, string>();
            }

            foreach (var formField in _formFields)
            {
                // Each field is updated with an empty guid before values are applied.
                formField.Update(Guid.Empty);
                // Keys are matched ignoring case; the first matching key wins if several differ
                // only by case.
                var key = customAttributesValues.Keys.FirstOrDefault(x => x.Equals(formField.CustomProfilingFieldName, StringComparison.InvariantCultureIgnoreCase));
                if (!string.IsNullOrEmpty(key))
                {
                    var value = customAttributesValues[key];
                    // Boolean strings become "1" and "0", so checkbox defaults use the same form
                    // as other stored values.
                    switch (value)
                    {
                        case "True":
                            formField.DefaultValue = "1";
                            break;
                        case "False":
                            formField.DefaultValue = "0";
                            break;
                        default:
                            formField.DefaultValue = value;
                            break;
                    }
                }
                
                // This lookup is case-sensitive, so a multiple choice value overrides the mapped
                // value only when the key matches exactly.
                if (formField.Type == ControlType.MultipleChoice && customAttributesValues.ContainsKey(formField.CustomProfilingFieldName))
                {
                    formField.DefaultValue = customAttributesValues[formField.CustomProfilingFieldName];
                }

                if (formField.Type == ControlType.RadioGroup || formField.Type == ControlType.MultipleChoice)
                {
                    if (formField.ControlProperties.ContainsKey(TalraLio.NetCommon.Forms.OtherOptionProperty))
                    {
                        // Items are copied to a list so Find can be used; the option objects
                        // themselves are shared and updated in place.
                        List<FormFieldOption> allItems = new List<FormFieldOption>(((IMultipleChoiceFormField<FormFieldOption>)formField).Items);
                        // The "other" option is found by the identifier inside its value; its
                        // typed text is stored under that value as key.
                        FormFieldOption otherItem = allItems.Find(x => x.Value.ToString().Contains(TalraLio.NetCommon.Forms.OtherOptionIdentifier));
                        if (otherItem != null && customAttributesValues.ContainsKey(otherItem.Value))
                        {
                            otherItem.OtherOptionValue = customAttributesValues[otherItem.Value];
                        }
                    }
                }

                // Defaults are applied after all values are set, so stored values take precedence.
                formField.SetDefaultIfNecessary(true);
                formField.IsReadOnly = isReadOnly;
            }
        }

        /// <summary>
        /// Load the field data of all form fields
        /// </summary>   
        public void LoadFieldData()
        {
            foreach (var formField in this._formFields)
            {
                formField.LoadFieldData();
            }
        }
        /// <summary>
        /// Gets a value indicating whether [pending changes].
        /// </summary>
        /// <value>
        /// <c>true</c> if [pending changes]; otherwise, <c>false</c>.
        /// </value>
        public bool PendingChanges
        {
            get
            {
                // True when any single field reports a pending change; an empty form reports
                // false.
                return this._formFields.Any(x => x.HasPendingChange);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [modified].
        /// </summary>
        public bool Modified
        {
            get
            {
                return this._formFields.Any(x => x.IsDirty);
            }
        }

        /// <summary>
        /// Sets the focus.
        /// </summary>
        public void SetFocus()
        {
            // Focus goes to the first editable field in list order; nothing happens if all are
            // read-only.
            var formFields = this._formFields.Where(x => x.IsReadOnly == false).ToList();
            if (formFields.Count > 0)
            {
                formFields[0].IsFocused = true;
            }
        }

        /// <summary>
        /// Sets the client and matter form fields to their defaults.
        /// </summary>
        public void SetSearchFormFieldsToDefault()
        {
            foreach (var formField in this._formFields)
            {
                if (formField.Type == ControlType.ClientFormField || formField.Type == ControlType.MatterFormField)
                {
                    formField.SetDefaultIfNecessary(false);
                    // Child fields are refreshed only for fields that provide an update delegate.
                    if (formField.UpdateChildFields != null)
                    {
                        formField.UpdateChildFields(false);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether [is template created for current form instance].
        /// </summary>
        /// <param name="formTemplate">The form template.</param>
        /// <returns>true, if the specified templates instance Id matches current forms instance Id, otherwise false.</returns>
        public bool IsTemplateCreatedForCurrentFormInstance(FormTemplate formTemplate)
        {
            // The empty template is treated as belonging to every form instance.
            if (formTemplate == TalraLio.Client.API.Model.FormTemplate.Empty)
            {
                return true;
            }

            return _currentFormInstanceId == formTemplate.FormInstanceId;
        }

        /// <summary>
        /// Event to check if a form is created
        /// </summary>
        public EventHandler<IFormViewModel> OnFormCreated { get; set; }

        /// <summary>
        /// Custom attributes from when form is loaded.
        /// </summary>
        public IDictionary<string, string> InitialFormData { get; set; }

        /// <summary>
        /// Gets the form asynchronously .
        /// </summary>
        /// <param name="formGuid">The form unique identifier.</param>
        /// <param name="token">The cancellation token</param>
        /// <param name="customAttributesValues">The custom attributes.</param>
        /// <param name="isReadOnly">Whether fields are read only</param>
        /// <param name="isFormInstanceId">A flag to indicate whether the formGuid is a instance Id</param>
        /// <returns>
        /// The task generated by this request
        /// </returns>
        private Task<IFormViewModel> GetFormAsync(Guid formGuid, ICancellationToken token, IDictionary<string, string> customAttributesValues = null, bool isReadOnly = false, bool isFormInstanceId = false)
        {
            return Task.Run(() =>
                            {
                                IFormViewModel formViewModel;
                                try
                                {
                                    // Cancellation is checked between each costly step so an
                                    // abandoned load stops early.
                                    token.ThrowIfCancellationRequested();

                                    // The shared field list and ids are replaced from the worker
                                    // thread only when this load was not cancelled meanwhile.
                                    formViewModel = _formFactory.GenerateFormById(formGuid, out var formFields, isReadOnly, isFormInstanceId);

                                    token.ThrowIfCancellationRequested();

                                    _formFields = formFields;
                                    _currentFormId = formViewModel.Id;
                                    _currentFormInstanceId = formViewModel.InstanceId;

                                    UpdateFormFields(customAttributesValues, isReadOnly);

                                    token.ThrowIfCancellationRequested();
                                }
                                catch (FormParseException e) when (e.ErrorCode == FormErrorCode.APIOutdated)
                                {
                                    formViewModel = EmptyFormViewModel();
                                    formViewModel.IsVersionInCompatibleError = true;
                                    formViewModel.ErrorMessage = e.Message;
                                }
                                catch (Exception)
                                {
                                    formViewModel = EmptyFormViewModel();
                                    formViewModel.IsError = true;
                                }

                                return formViewModel;
                            });
        }

        /// <summary>
        /// Returns an empty form view model
        /// </summary>
        /// <returns>The empty form view model</returns>
        private static IFormViewModel EmptyFormViewModel()
        {
            // Both ids are empty, so GetFormData throws for this form.
            return new FormViewModel(Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Resets the controller
        /// </summary>
        private void Reset()
        {
            _formFields.Clear();
            _currentFormId = Guid.Empty;
            _currentFormInstanceId = Guid.Empty;
        }

        /// <summary>
        /// Apply custom attributes values to form fields.
        /// </summary>
        /// <param name="customAttributesValues">The custom attributes values</param>
        /// <param name="isBlankForm">Whether form is blank</param>
        private void ApplyCustomAttributes(IDictionary<string, string> customAttributesValues, bool isBlankForm = false)
        {
            if (customAttributesValues == null)
            {
                customAttributesValues = new Dictionary<string, string>();
            }

            foreach (var formField in _formFields)
            {
                // Fields with no updater are skipped; the provider itself may be null when the
                // convenience constructor was used.
                var formFieldUpdater = _formFieldUpdaterProvider.GetFormFieldUpdater(formField);

                var multipleItemUpdater = formFieldUpdater as IMultipleChoiceFormFieldValueUpdater;
                if (multipleItemUpdater != null)
                {
                    multipleItemUpdater.IsBlankForm = isBlankForm;
                }

                if (formFieldUpdater != null)
                {
                    formFieldUpdater.ApplyValue(formField, customAttributesValues);
                }
            }
        }
    }
}
