/*
 * Holds the designer's current form. Each open, transform or import call asks the form factory for
 * a view model and its field list, records the instance id, and runs UpdateFormFields to feed data
 * values, defaults and custom control view models into those fields. Opening and importing also
 * record the form id. GetFormData, LoadFieldData, PendingChanges and SetFocus all work on that
 * same field list, so they reflect only the most recent call. Reset empties the list and clears
 * the form id, after which GetFormData throws until another form is opened. Saving goes back
 * through the factory, and errors other than API errors are wrapped in FormsException.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using static TalraLio.NetCommon.Forms;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Core;

namespace TalraLio.Client.Forms
{
    public class FormDesignerController : IFormDesignerController
    {
        private readonly IFormDesignerFactory _formFactory;
        private readonly ICustomAttributeProvider _customAttributeProvider;
        /// <summary>
        /// Replaced as a whole by the factory's out parameter on each open, transform or import;
        /// old fields are never merged in.
        /// </summary>
        private List<IFormField> _formFields;
        /// <summary>
        /// Set only by OpenDesignerForm and CreateForImportNewVersion and cleared by Reset;
        /// GetFormData treats Guid.Empty as meaning that no form is open.
        /// </summary>
        private Guid _currentFormGuid;
        /// <summary>
        /// Passed to the custom attribute provider in GetFormData; Reset leaves it unchanged.
        /// </summary>
        private Guid _currentFormInstanceId;
        private IEventAggregator _eventAggregator;

        public Action<IFormDesignerViewModel> OnFormCreated { get; set; }

        /// <summary>
        /// Builds the whole chain by hand. The given data provider feeds both the field data
        /// provider factory and the form factory, and the same event aggregator reaches the
        /// builder, the factory and this controller.
        /// </summary>
        public FormDesignerController(IFormDesignerDataProvider dataProvider, IEventAggregator eventAggregator, IInteractionRequestService interactionRequestService) : this(
            new FormDesignerFactory(new FieldDesignerBuilder(new FieldDesignerDataProviderFactory(dataProvider), new SearchDataProviderFactory(session: null), new TalraLio.Client.Common.Infrastructure.Presentation.ApplicationDispatcherWrapper(dispatcher: null), eventAggregator), dataProvider, eventAggregator, interactionRequestService),
            new CustomAttributeProvider(), eventAggregator)
        {
        }

        /// <summary>
        /// Unity uses this constructor; each dependency is checked up front, so a missing one fails
        /// here rather than at first use.
        /// </summary>
        [InjectionConstructor]
        public FormDesignerController(IFormDesignerFactory formFactory, ICustomAttributeProvider customAttributeProvider, IEventAggregator eventAggregator)
        {
            if (formFactory == null)
            {
                throw new ArgumentNullException("formDesignerFactory");
            }

            if (customAttributeProvider == null)
            {
                throw new ArgumentNullException("customAttributeProvider");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            _eventAggregator = eventAggregator;

            _formFactory = formFactory;
            _formFields = new List<IFormField>();
            _customAttributeProvider = customAttributeProvider;
        }

        /// <summary>
        /// Opens a designer form.
        /// </summary>
        public IFormDesignerViewModel OpenDesignerForm(Form form, ICollection<CustomControl> customControls)
        {
            try
            {
                // Stored before generation so that the error message below can name the form even
                // when generation fails.
                _currentFormGuid = form.Id;
                var formVM = _formFactory.GenerateDesignerForm(form, out _formFields);
                _currentFormInstanceId = form.InstanceId;

                // No form data is passed, so every non-search field is reset with
                // Update(Guid.Empty) instead of receiving stored values.
                UpdateFormFields(customControls);

                return formVM;
            }
            catch (FormParseException ex) when (ex.ErrorCode == ErrorCode.FormComponentVersionIncompatible)
            {
                // A version-incompatible form is passed on as a FormParseException so callers can
                // tell it apart; every other failure becomes a FormsException.
                throw ex;
            }
            catch (Exception ex)
            {
                throw new FormsException("It has not been possible to create a form for worktype " + _currentFormGuid.ToString(), ex);
            }
        }

        public IFormDesignerViewModel CreateTransformedDesignerForm(Form formData, ICollection<CustomControl> customControls)
        {
            try
            {
                var formVM = _formFactory.GenerateTransformedDesignerForm(formData, out _formFields);
                // Here the instance id comes from the generated view model, not from the form data
                // as in OpenDesignerForm.
                _currentFormInstanceId = formVM.InstanceId;

                // Passing the form data lets each field whose Id matches a control receive that
                // control's DataValues.
                UpdateFormFields(customControls, formData: formData);

                return formVM;
            }
            catch (FormParseException ex) when (ex.ErrorCode == ErrorCode.FormComponentVersionIncompatible)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new FormsException("It has not been possible to create a form for export " + _currentFormGuid.ToString(), ex);
            }
        }

        public IFormDesignerViewModel CreateForImportNewVersion(Guid originalFormId, Form newVersion, ICollection<CustomControl> customControls)
        {
            try
            {
                // The original form's id, not the new version's, becomes the current form id.
                _currentFormGuid = originalFormId;
                var formVM = _formFactory.CreateForImportNewVersion(originalFormId, newVersion, out _formFields);
                _currentFormInstanceId = formVM.InstanceId;

                UpdateFormFields(customControls, formData: newVersion);

                return formVM;
            }
            catch (FormParseException ex) when (ex.ErrorCode == ErrorCode.FormComponentVersionIncompatible)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new FormsException("It has not been possible to create a form for export " + _currentFormGuid.ToString(), ex);
            }
        }

        /// <summary>
        /// Returns affected fields and their values as a dictionary to be used in the form handling.
        /// </summary>
        public IDictionary<string, string> GetFormData()
        {
            try
            {
                // The form id is set only by OpenDesignerForm and CreateForImportNewVersion. This
                // therefore throws after Reset, or when only CreateTransformedDesignerForm has run
                // since construction.
                if (_currentFormGuid == Guid.Empty)
                {
                    throw new FormsException("An attempt was made to generate custom attributes when no form has been generated.");
                }

                return _customAttributeProvider.Generate(_formFields, _currentFormInstanceId);
            }
            catch (FormsException)
            {
                // FormsException, including the one thrown above, passes through unwrapped; only
                // other errors get wrapped.
                throw;
            }
            catch (Exception ex)
            {
                throw new FormsException("It has not been possible to generate custom attributes for this form", ex);
            }
        }

        /// <param name="customAttributesValues">Default values for the form</param>
        public void UpdateFormFields(ICollection<CustomControl> customControls,
            Dictionary<string, string> customAttributesValues = null, bool isReadOnly = false, Form formData = null)
        {
            // A null dictionary is treated as empty, so no field receives an outside default.
            if (customAttributesValues == null)
                customAttributesValues = new Dictionary<string, string>();

            foreach (var formField in _formFields)
            {
                // Search profiling fields skip data loading, defaults and the read-only flag here;
                // SetSearchFormFieldsToDefault resets them separately.
                if (formField.Type != ControlType.SearchPositive && formField.Type != ControlType.SearchIndecisive)
                {
                    // Flattens pages, sections, containers and controls and takes the first
                    // control with the field's Id; without formData the result is null.
                    var matchedFormControl = formData?.Pages.ToList()
                        .SelectMany(x => x.Sections)
                        .SelectMany(x => x.ControlContainers)
                        .SelectMany(x => x.Controls)
                        .FirstOrDefault(x => x.Id == formField.Id);

                    // Missing form data, no matching control and a control without DataValues all
                    // lead to the same reset with Guid.Empty.
                    if (matchedFormControl?.DataValues == null)
                    {
                        formField.Update(Guid.Empty);
                    }
                    else
                    {
                        // Values are pushed only through a designer data provider; with any other
                        // provider type the field gets neither the values nor the reset.
                        if (formField.DataProvider is IFieldDesignerDataProvider dataProvider)
                        {
                            dataProvider.InvokeDataReceived(matchedFormControl.DataValues);
                        }
                    }

                    // ContainsKey throws on a null key, so every non-search field needs a
                    // CustomProfilingFieldName at this point.
                    if (customAttributesValues.ContainsKey(formField.CustomProfilingFieldName))
                    {
                        string tempString = customAttributesValues[formField.CustomProfilingFieldName];
                        // The match is exact and case-sensitive: "True" becomes "1", while "true"
                        // is kept as it is.
                        if (tempString == "True")
                        {
                            // Hack - Some Back Ends return "True" or "False" and not "1" or "0" for checkbox default values 
                            formField.DefaultValue = "1";
                        }
                        else if (tempString == "False")
                        {
                            formField.DefaultValue = "0";
                        }
                        else
                        {
                            formField.DefaultValue = customAttributesValues[formField.CustomProfilingFieldName];
                        }
                    }

                    formField.SetDefaultIfNecessary(true);

                    // Runs after the default is applied, so every non-search field ends with this
                    // call's read-only flag, which is false by default.
                    formField.IsReadOnly = isReadOnly;
                }

                // Custom fields are handled whatever the search check above decided.
                // customControls must not be null while such a field exists, because
                // FirstOrDefault is called on it.
                if (formField.Type == ControlType.Custom)
                {
                    // FirstOrDefault yields null when no custom control has the field's
                    // CustomControlId, and the new view model then receives that null.
                    var customControl = customControls.FirstOrDefault(x => x.Id == ((CustomControlDesignerViewModel)formField).CustomControlId);
                    ((CustomControlDesignerViewModel)formField).CustomControlViewModel =
                        new CustomControlViewModel(customControl, _eventAggregator);
                }
            }
        }

        /// <summary>
        /// Load saved user data to form fields
        /// </summary>
        public void LoadFieldData()
        {
            // Asks each field, in list order, to load its own saved data; with no form open the
            // loop does nothing.
            foreach (var field in _formFields)
            {
                field.LoadFieldData();
            }
        }

        /// <summary>
        /// Reset form, clearing the field set and current form ID
        /// </summary>
        public void Reset()
        {
            // Empties the list the factory filled and clears the form id; the instance id is kept.
            _formFields.Clear();
            _currentFormGuid = Guid.Empty;
        }

        public bool PendingChanges
        {
            // True when any field has a pending change; false for an empty form.
            get { return _formFields.Any(x => x.HasPendingChange); }
        }

        public bool Modified
        {
            // Like PendingChanges, false when no fields are loaded.
            get { return _formFields.Any(x => x.IsDirty); }
        }

        /// <summary>
        /// Sets the focus
        /// </summary>
        public void SetFocus()
        {
            // Focuses the first field in the order the factory returned; an empty form is left
            // alone.
            if (_formFields.Count > 0)
            {
                _formFields[0].IsFocused = true;
            }
        }

        /// <summary>
        /// Sets all search profiling fields to default to make sure that child fields are not displayed in a worktype form
        /// </summary>
        public void SetSearchFormFieldsToDefault()
        {
            foreach (var formField in _formFields)
            {
                // Setting all search profiling fields to default to make sure that child fields are not displayed in search form
                if (formField.Type == ControlType.SearchIndecisive || formField.Type == ControlType.SearchPositive)
                {
                    formField.SetDefaultIfNecessary(false);
                    // The child fields should be updated as the search profling item value is reset
                    formField.UpdateChildFields?.Invoke(false);
                }
            }
        }

        public void SendForm(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter)
        {
            // API errors pass through unwrapped so callers can handle them directly; anything else
            // is wrapped with the view model's Id in the message.
            try
            {
                _formFactory.SendFormData(formViewModel, formViewModelConverter);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FormsException(string.Format("Error occured while sending the form - {0}", formViewModel.Id), ex);
            }
        }

        /// <summary>
        /// Same error handling as SendForm, but the factory sends the form as a new version.
        /// </summary>
        public void SendNewVersionForm(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter)
        {
            try
            {
                _formFactory.SendNewVersionFormData(formViewModel, formViewModelConverter);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FormsException(string.Format("Error occured while sending the form - {0}", formViewModel.Id), ex);
            }
        }

        public bool CheckFormName(Guid formId, string title)
        {
            // Passes the form id and title straight to the factory.
            return _formFactory.CheckFormName(formId, title);
        }
    }
}
