/*
 * Turns an API form definition into a designer view model and sends edited designer models back
 * through the data provider. The three public generate methods differ only in the designer form id
 * they pass to Create. Create validates that the form has exactly one page with sections and
 * compatible component versions, copies the form header and title settings, and builds one section
 * view model per section in Order. While sections are built, every produced field goes into one
 * shared list that is returned to the caller. Once all sections are done, each field's
 * ControlIndex is set to its position in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Interfaces.DesignerInterfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using TalraLio.Core;
using static TalraLio.NetCommon.Forms;
using FormControlConstants = TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.Factory
{
    public class FormDesignerFactory : IFormDesignerFactory
    {
        private readonly IFieldDesignerBuilder _fieldBuilder;
        private readonly IFormDesignerDataProvider _formDesignerDataProvider;
        private readonly IEventAggregator _eventAggregator;
        private readonly IInteractionRequestService _interactionRequestService;

        /// <summary>
        /// Each dependency is checked in turn, and the first null one raises ArgumentNullException
        /// naming that parameter, so a built factory always holds all four.
        /// </summary>
        public FormDesignerFactory(IFieldDesignerBuilder fieldBuilder,
            IFormDesignerDataProvider formDesignerDataProvider,
            IEventAggregator eventAggregator,
            IInteractionRequestService interactionRequestService)
        {
            if (fieldBuilder == null)
            {
                throw new ArgumentNullException("fieldBuilder");
            }

            if (formDesignerDataProvider == null)
            {
                throw new ArgumentNullException("formDesignerDataProvider");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            _fieldBuilder = fieldBuilder;
            _formDesignerDataProvider = formDesignerDataProvider;
            _eventAggregator = eventAggregator;
            _interactionRequestService = interactionRequestService ?? throw new ArgumentNullException("interactionRequestService");
        }

        /// <summary>
        /// Keeps the form's own Id as the designer form id, so the designer edits the form it was
        /// loaded from.
        /// </summary>
        public IFormDesignerViewModel GenerateDesignerForm(Form form, out List<IFormField> formFields)
        {
            return Create(form, form.Id, out formFields);
        }

        /// <summary>
        /// Builds the designer for an imported new version under the id of the existing form being
        /// updated, which is looked up through the data provider; ExternalFormId still comes from
        /// newVersion.
        /// </summary>
        public IFormDesignerViewModel CreateForImportNewVersion(Guid originalFormId, Form newVersion, out List<IFormField> formFields)
        {
            Form originalForm = _formDesignerDataProvider.GetFormDefinition(originalFormId); // form that is being updated with new version

            return Create(newVersion, originalForm.Id, out formFields);
        }

        /// <summary>
        /// Gives the designer a freshly generated form id, so the result is not tied to the source
        /// form's id; ExternalFormId and ExternalInstanceId still point at the source form.
        /// </summary>
        public IFormDesignerViewModel GenerateTransformedDesignerForm(Form form, out List<IFormField> formFields)
        {
            return Create(form, Guid.NewGuid(), out formFields);
        }
 
        /// <summary>
        /// formFields is filled as a side effect while sections are built and ends up holding every
        /// field of every section, including the generated client/matter fields. Validation runs
        /// before any property of form is read here, so a null form reaching Create ends in
        /// FormParseException rather than a null dereference.
        /// </summary>
        private IFormDesignerViewModel Create(Form form, Guid formId, out List<IFormField> formFields)
        {
            formFields = new List<IFormField>();
            IEnumerable<FormSection> sections = ValidateFormAndGetSections(form);
            // The second constructor argument is a new Guid on every call, and the title settings
            // below take their InstanceId from this view model.
            FormDesignerViewModel viewModel =
                new FormDesignerViewModel(formId, Guid.NewGuid())
                {
                    FormName = form.FormName,
                    IsReadOnly = form.IsReadOnly,
                    ExternalFormId = form.Id,
                    ExternalInstanceId = form.InstanceId,
                    ServiceProviderId = form.ServiceProviderId
                };

            // Apply the title settings to the viewmodel
            if (form.FormTitleSettings != null)
            {
                // Only CustomAttribute, Order, Prefix and Suffix carry over from each API title
                // setting; its Id is replaced with a new one.
                viewModel.TitleSettings.AddRange(form.FormTitleSettings.Select(x =>
                {
                    // Create a new title setting for each of the API model title settings
                    return new FormTitleSettingDesignerViewModel
                    {
                        CustomAttribute = x.CustomAttribute,
                        Id = Guid.NewGuid(),
                        InstanceId = viewModel.InstanceId,
                        Order = x.Order,
                        Prefix = x.Prefix,
                        Suffix = x.Suffix
                    };
                }));
            }

            // Sections are built in ascending Order and each appends to formFields, so the list
            // runs in section order and then in control order within each section.
            foreach (var section in sections.OrderBy(x => x.Order))
            {
                SectionDesignerViewModel sectionViewModel = CreateSectionViewModel(section, formFields);
                sectionViewModel.FormDesignerViewModel = viewModel;
                viewModel.SectionViewModels.Add(sectionViewModel);
            }

            // ControlIndex counts across the whole form, not within a section: two fields in the
            // first section and three in the second are numbered 0 to 4.
            for (int i = 0; i < formFields.Count; ++i)
            {
                formFields[i].ControlIndex = i;
            }
            
            viewModel.InitialisePropertyEvents();

            return viewModel;
        }

        /// <summary>
        /// Accepts only a non-null form with exactly one page whose section list is not empty; a
        /// form with none or with two pages raises the same FormParseException. Version checks run
        /// after these shape checks, and the first page's sections are returned.
        /// </summary>
        private IEnumerable<FormSection> ValidateFormAndGetSections(Form form)
        {
            if (form == null)
            {
                throw new FormParseException("The form retrieved from the API was null");
            }

            if (form.Pages == null || form.Pages.Count == 0 || form.Pages.Count > 1)
            {
                throw new FormParseException("The form retrieved had an invalid amount of pages");
            }

            FormPage page = form.Pages.First();

            if (page.Sections.Count == 0)
            {
                throw new FormParseException("The form retrieved has no sections");
            }

            ValidateFormComponentVersionIncompatible(form);

            return page.Sections;
        }

        private SectionDesignerViewModel CreateSectionViewModel(FormSection section, List<IFormField> formFields)
        {
            SectionDesignerViewModel sectionViewModel =
                new SectionDesignerViewModel(_eventAggregator, _interactionRequestService)
                {
                    Id = section.Id == Guid.Empty ? Guid.NewGuid() : section.Id,
                    Order = section.Order
                };

            // Only the first control container of a section is read; a section with no containers
            // makes First throw InvalidOperationException.
            FormControlContainer container = section.ControlContainers.First();
            // These hold the latest client search field and the matter search field paired with
            // it; the client field is not cleared after a pair is made.
            IFormField tempClientSearchField = null;
            IFormField tempMatterSearchField = null;

            // Client and matter search controls are not added as built. A matter search that
            // follows a client search yields two fields: a hidden matter field, then one combined
            // client/matter field in the client search's Order. For controls Text, ClientSearch,
            // MatterSearch, Text, the section gets Text, hidden matter field, combined field,
            // Text. A client search with no later matter search, or a matter search with no
            // earlier client search, adds no field.
            foreach (var control in container.Controls.OrderBy(x => x.Order))
            {
                IFormField field = _fieldBuilder.CreateField(control);
                if (field.Type == ControlType.ClientReferenceSearch)
                {
                    tempClientSearchField = field;
                }
                if (field.Type == ControlType.MatterReferenceSearch && tempClientSearchField != null)
                {
                    tempMatterSearchField = field;
                    // field is reused from here on: it first holds the hidden matter field and
                    // then the combined field.
                    field = CreateDummyMatterField(_eventAggregator, tempMatterSearchField);
                    formFields.Add(field);
                    sectionViewModel.FormFields.Add(field);
                    field = CreateClientMatterFormField(_eventAggregator, tempClientSearchField, tempMatterSearchField);
                    field.Order = tempClientSearchField.Order;
                    // Typing the combined field as ClientReferenceSearch keeps the check below
                    // from adding it a second time.
                    field.Type = ControlType.ClientReferenceSearch;
                    field.CustomProfilingFieldName = tempClientSearchField.CustomProfilingFieldName;
                    field.Id = Guid.NewGuid(); // We need a new id so that the same field is not being edited twice.
                    field.Visible = true;
                    field.IsEnabled = true;
                    formFields.Add(field);
                    sectionViewModel.FormFields.Add(field);
                }
                // Every other control type is added once, in the order it was read.
                if (field.Type != ControlType.MatterReferenceSearch && field.Type != ControlType.ClientReferenceSearch)
                {
                    formFields.Add(field);
                    sectionViewModel.FormFields.Add(field);
                }
            }

            sectionViewModel.Name = section.Name;

            // Visibility settings are applied after the fields, and this call may set the section
            // Id again from the raw section.
            SetVisibilityConditionValues(section, sectionViewModel);

            return sectionViewModel;
        }

        private void SetVisibilityConditionValues(FormSection section, SectionDesignerViewModel sectionViewModel)
        {
            if (section.VisibilityCondition == null)
            {
                return;
            }

            FormFieldCondition visibilityCondition = section.VisibilityCondition;
            sectionViewModel.VisibilityConditionField = visibilityCondition.FieldId;
            sectionViewModel.VisibilityConditionFieldValues = visibilityCondition.Value;
            // A condition with an empty FieldId still copies its field and values but leaves the
            // section non-conditional.
            sectionViewModel.IsConditionalSection = !string.IsNullOrEmpty(visibilityCondition.FieldId);
            // The raw section id is set again here, unless it is empty, so the generated one is
            // kept for a section without an id.
            sectionViewModel.Id = section.Id == Guid.Empty ? sectionViewModel.Id : section.Id;
        }

        /// <summary>
        /// Builds one search field with two item fields, client first and matter second, each
        /// keeping its source field's Id, name, visibility and required flag. An item's search
        /// button is shown unless its source's IsFreeText is true. The caller sets the outer
        /// field's Order, Type, name and Id.
        /// </summary>
        private IFormField CreateClientMatterFormField(IEventAggregator eventAggregator, IFormField clientSearchField, IFormField formField)
        {
            var clientMatterField = new SearchProfilingFieldDesignerViewModel(null, eventAggregator);
            var collection = new System.Collections.ObjectModel.ObservableCollection<SingleItemFieldDesignerViewModel<string>>();
            var singleItemField = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator)
            {
                Id = clientSearchField.Id,
                FieldName = clientSearchField.FieldName,
                Visible = clientSearchField.Visible,
                IsRequired = clientSearchField.IsRequired,
            };
            if (clientSearchField.IsFreeText == true)
            {
                singleItemField.IsSearchButtonVisible = false;
            }
            else
            {
                singleItemField.IsSearchButtonVisible = true;
            }

            collection.Add(singleItemField);

            singleItemField = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator)
            {
                Id = formField.Id,
                FieldName = formField.FieldName,
            };

            if (formField.IsFreeText == true)
            {
                singleItemField.IsSearchButtonVisible = false;
            }
            else
            {
                singleItemField.IsSearchButtonVisible = true;
            }

            singleItemField.IsRequired = formField.IsRequired;
            singleItemField.Visible = formField.Visible;
            collection.Add(singleItemField);
            clientMatterField.ItemFields = collection;

            return clientMatterField;
        }

        /// <summary>
        /// Creates a hidden MatterReferenceSearch field with a new Id that keeps the matter
        /// search's custom profiling field name, order and required flag. Its enabled state copies
        /// the matter search's Visible value, and both the outer field and its single item are
        /// hidden.
        /// </summary>
        private IFormField CreateDummyMatterField(IEventAggregator eventAggregator, IFormField matterSearchField)
        {
            var dummyMatterField = new SearchProfilingFieldDesignerViewModel(null, eventAggregator);
            var collection = new System.Collections.ObjectModel.ObservableCollection<SingleItemFieldDesignerViewModel<string>>();
            var singleItemField = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator)
            {
                FieldName = matterSearchField.FieldName,
                IsEnabled = matterSearchField.Visible,
                Visible = false,
                IsSearchButtonVisible = matterSearchField.IsFreeText == true ? false : true,
                IsRequired = matterSearchField.IsRequired,
                IsFreeText = matterSearchField.IsFreeText
            };
            collection.Add(singleItemField);
            dummyMatterField.ItemFields = collection;
            dummyMatterField.CustomProfilingFieldName = matterSearchField.CustomProfilingFieldName;
            dummyMatterField.Id = Guid.NewGuid();
            dummyMatterField.IsEnabled = matterSearchField.Visible;
            dummyMatterField.Visible = false;
            dummyMatterField.IsRequired = matterSearchField.IsRequired;
            dummyMatterField.Type = ControlType.MatterReferenceSearch;
            dummyMatterField.Order = matterSearchField.Order;

            return dummyMatterField;
        }

        /// <summary>
        /// The converter is given this factory's data provider before ToApiModel runs, and the same
        /// provider then sends the result. The cast needs the concrete FormDesignerViewModel; any
        /// other IFormDesignerViewModel implementation throws InvalidCastException.
        /// </summary>
        public void SendFormData(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter)
        {
            formViewModelConverter.DataProvider = _formDesignerDataProvider;
            Form apiForm = formViewModelConverter.ToApiModel((FormDesignerViewModel)formViewModel);
            _formDesignerDataProvider.SendFormData(apiForm);
        }

        /// <summary>
        /// Same conversion as SendFormData, but the result goes to the provider's new-version send.
        /// </summary>
        public void SendNewVersionFormData(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter)
        {
            formViewModelConverter.DataProvider = _formDesignerDataProvider;
            Form apiForm = formViewModelConverter.ToApiModel((FormDesignerViewModel)formViewModel);
            _formDesignerDataProvider.SendNewVersionFormData(apiForm);
        }

        public bool CheckFormName(Guid formId, string title)
        {
            return _formDesignerDataProvider.CheckFormName(formId, title);
        }

        /// <summary>
        /// Walks pages, sections, containers and controls, and throws FormParseException with
        /// FormComponentVersionIncompatible at the first component whose Version is above the entry
        /// in ControlVersion for its type. Pages, sections and containers are looked up by their
        /// fixed ControlType, and controls by their own Type value.
        /// </summary>
        private static void ValidateFormComponentVersionIncompatible(Form form)
        {
            foreach (var page in form.Pages)
            {
                if (page.Version > FormControlConstants.ControlVersion[(int)ControlType.FormPage])
                {
                    throw new FormParseException(ErrorCode.FormComponentVersionIncompatible, "Form Page version is incompatible\n");
                }

                foreach (var section in page.Sections)
                {
                    if (section.Version > FormControlConstants.ControlVersion[(int)ControlType.Section])
                    {
                        throw new FormParseException(ErrorCode.FormComponentVersionIncompatible, "Form Section version is incompatible\n");
                    }

                    foreach (var container in section.ControlContainers)
                    {
                        if (container.Version > FormControlConstants.ControlVersion[(int)ControlType.Container])
                        {
                            throw new FormParseException(ErrorCode.FormComponentVersionIncompatible, "Form Container version is incompatible\n");
                        }
                        foreach (var controls in container.Controls)
                        {
                            if (controls.Version > FormControlConstants.ControlVersion[controls.Type])
                            {
                                // The control's numeric Type is cast to ControlType so that the
                                // message names the type.
                                throw new FormParseException(ErrorCode.FormComponentVersionIncompatible, string.Format("Form Control version is incompatible : Type - {0}\n", (ControlType)controls.Type));
                            }
                        }
                    }
                }
            }
        }
    }
}
