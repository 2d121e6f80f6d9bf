/*
 * Builds a form view model from a form definition fetched through the form data provider. The
 * definition must have exactly one page with at least one section, and no component may be newer
 * than its supported version. Each section, in Order, then becomes a section view model whose
 * fields come from the field builder. One field list is shared across all sections, so filter
 * lookups, parent/child links and control indexes span the whole form. Generation is serialised by
 * a per-instance lock. Once the view model is built, the multiple-choice manager, if one was
 * supplied, is asked for values for the form instance.
 */
namespace TalraLio.Client.Forms.Factory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using API.Model;
    using Client.Forms.Exceptions;
    using Client.Forms.Factory.Interfaces;
    using Client.Forms.Interfaces;
    using Client.Forms.ViewModels;
    using Client.Common.Infrastructure.Forms;
    using Core;
    using static NetCommon.Forms;
    using Unity;

    /// <summary>
    /// Factory for forms that uses API REST services to obtain forms.
    /// </summary>
    public class FormFactory : IFormFactory
    {
        /// <summary>
        /// Instance lock, so only calls on the same factory instance are serialised; two separate
        /// factories can generate forms at the same time.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// First ControlIndex handed out; fields are numbered upward from here in the order they
        /// were built, so a form with three fields gets 50, 51 and 52.
        /// </summary>
        public const int ControlIndexStartNumber = 50;

        private readonly IFieldBuilder _fieldBuilder;

        private readonly IFormDataProvider _formDataProvider;

        private readonly IMultipleChoiceFieldViewModelManager _manager;

        /// <summary>
        /// Constructs this factory.
        /// </summary>
        /// <param name="formDataProvider">The form data provider.</param>
        /// <param name="searchDataProviderFactory">A search data provider factory.</param>
        /// <param name="manager">Any user's multiple choice filters chosen by the user.</param>
        public FormFactory(IFormDataProvider formDataProvider, ISearchDataProviderFactory searchDataProviderFactory, IMultipleChoiceFieldViewModelManager manager)
            : this(new FieldBuilder(formDataProvider, searchDataProviderFactory, manager), formDataProvider, manager)
        { }

        /// <summary>
        /// Initialises a new instance of the <see cref="FormFactory" /> class.
        /// </summary>
        /// <param name="fieldBuilder">The field builder.</param>
        /// <param name="formDataProvider">The form data provider.</param>
        /// <param name="manager">Any user's multiple choice filters chosen by the user.</param>
        /// <exception cref="System.ArgumentNullException">
        /// fieldBuilder
        /// or
        /// formDataProvider
        /// </exception>
        [InjectionConstructor]
        public FormFactory(IFieldBuilder fieldBuilder, IFormDataProvider formDataProvider, IMultipleChoiceFieldViewModelManager manager)
        {
            // Only fieldBuilder and formDataProvider are required; manager may be null, and the
            // call to it is then skipped when a form is generated.
            if (fieldBuilder == null)
            {
                throw new ArgumentNullException("fieldBuilder");
            }

            if (formDataProvider == null)
            {
                throw new ArgumentNullException("formDataProvider");
            }

            _fieldBuilder = fieldBuilder;
            _formDataProvider = formDataProvider;
            _manager = manager;
        }

        /// <summary>
        /// Generates the FormViewModel from the specified form guid.
        /// </summary>
        /// <param name="formGuid">The form guid.</param>
        /// <param name="formFields">The form fields.</param>
        /// <param name="isReadonly">Determines whether the form will be created in read-only mode.</param>
        /// <param name="isFormInstanceId">Determine either to use the Form Instance Id to retrieve the Form</param>
        /// <returns>IFormViewModel implementation.</returns>
        public IFormViewModel GenerateFormById(Guid formGuid, out List<IFormField> formFields, bool isReadonly, bool isFormInstanceId)
        {
            lock (_locker) // Make sure that no two threads will enter this code at the same time.
            {
                // The out list is replaced with a new one on every call and filled as sections are
                // built, so the caller gets the flat, form-wide list of fields in build order.
                formFields = new List<IFormField>();

                //If the form is an old task and form has been deleted OR the user doesn't have
                //the required rights to view the form.
                Form form = isFormInstanceId
                    ? _formDataProvider.GetFormInstanceDefinition(formGuid)
                    : _formDataProvider.GetFormDefinition(formGuid);

                // Throws FormParseException before any view model is created if the form is null,
                // does not have exactly one page, has no sections, or holds a component whose
                // version is above the supported one.
                var sections = ValidateFormAndGetSections(form);

                var formVm = new FormViewModel(form.Id, form.InstanceId);
                // Sections are built in ascending Order, and later list controls look up their
                // filter field in formFields, so a filter control must be built before the list
                // control that uses it.
                foreach (var section in sections.OrderBy(x => x.Order))
                {
                    var sectionVm = CreateSectionViewModel(section, formFields, isReadonly);
                    formVm.SectionViewModels.Add(sectionVm);
                }
                // Numbering runs only after every section is built, so indexes are continuous
                // across sections rather than restarting in each one.
                var controlIndex = ControlIndexStartNumber;
                foreach (var field in formFields)
                {
                    field.ControlIndex = controlIndex++;
                }
                // Called only after all sections and their fields are attached to the form view
                // model.
                formVm.InitialisePropertyEvents();

                // Skipped when no manager was supplied to the constructor.
                _manager?.GetValues(form.InstanceId);

                return formVm;
            }
        }

        private static IEnumerable<FormSection> ValidateFormAndGetSections(Form form)
        {
            if (form == null)
            {
                throw new FormParseException("The form retrieved from the API was null");
            }

            // Exactly one page is accepted; a null list, an empty list or two or more pages all
            // throw.
            if (form.Pages == null || form.Pages.Count == 0 || form.Pages.Count > 1)
            {
                throw new FormParseException("The form retrieved had an invalid amount of pages");
            }
            
            var formPage = form.Pages.First();
            if (formPage.Sections.Count == 0)
            {
                throw new FormParseException("The form retrieved has no sections");
            }


            // Runs after the shape checks, so Pages is known to be non-null here.
            ValidateFormComponentVersionIncompatible(form);

            return formPage.Sections;
        }

        /// <summary>
        /// Walks every page, section, container and control and compares each Version with the
        /// ControlVersion entry for its kind. Pages, sections and containers use fixed ControlType
        /// entries, while a control indexes by its own Type. A version equal to or below the entry
        /// passes. The first one above it throws with EFORM_COMPONENT_VERSION_NOT_SUPPORTED, and
        /// the message names the component kind (and, for a control, its type).
        /// </summary>
        private static void ValidateFormComponentVersionIncompatible(Form form)
        {
            foreach (var formPage in form.Pages)
            {
                if (formPage.Version > ControlVersion[(int)ControlType.FormPage])
                {
                    throw new FormParseException(ErrorCode.EFORM_COMPONENT_VERSION_NOT_SUPPORTED,
                        "Form Page version is incompatible\n");
                }

                foreach (var formSection in formPage.Sections)
                {
                    if (formSection.Version > ControlVersion[(int)ControlType.FormSection])
                    {
                        throw new FormParseException(ErrorCode.EFORM_COMPONENT_VERSION_NOT_SUPPORTED,
                            "Form Section version is incompatible\n");
                    }

                    foreach (var formControlContainer in formSection.ControlContainers)
                    {
                        if (formControlContainer.Version > ControlVersion[(int)ControlType.FormContainer])
                        {
                            throw new FormParseException(ErrorCode.EFORM_COMPONENT_VERSION_NOT_SUPPORTED,
                                "Form Container version is incompatible\n");
                        }

                        foreach (var formControl in formControlContainer.Controls)
                        {
                            if (formControl.Version > ControlVersion[formControl.Type])
                            {
                                throw new FormParseException(ErrorCode.EFORM_COMPONENT_VERSION_NOT_SUPPORTED,
                                                            $"Form Control version is incompatible : Type - {(ControlType)formControl.Type}\n");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one section's fields from the section's first control container only, in
        /// ascending control Order, and appends each field to both the section's list and the
        /// shared form-wide list; a section with no containers makes First throw
        /// InvalidOperationException.
        /// </summary>
        private SectionViewModel CreateSectionViewModel(FormSection section, List<IFormField> formFields, bool isReadOnly)
        {
            var sectionViewModel = new SectionViewModel();

            foreach (var control in section.ControlContainers.First().Controls.OrderBy(x => x.Order))
            {
                var field = _fieldBuilder.CreateField(control);
                
                // Only list controls with both a filter control id and a source id are linked to a
                // filter field. The filter is looked up among fields already built, so one that is
                // built later resolves to null. A field that is not a SearchableFieldViewModel is
                // left unlinked.
                if (control.FilterControlId.HasValue && control.Type == (int)ControlType.List && control.SourceId.HasValue)
                {
                    var filterFormField =
                        formFields.FirstOrDefault(x => x.Id == control.FilterControlId);

                    var searchableParentField = field as SearchableFieldViewModel;

                    if (searchableParentField != null)
                    {
                        searchableParentField.ParentFilterFormField = filterFormField;
                    }
                }

                // A field showing instruction text starts with an empty default value, replacing
                // whatever default the builder gave it.
                if (field.IsInstructionTextEnabled)
                {
                    field.DefaultValue = string.Empty;
                }
                field.IsReadOnly = isReadOnly;
                formFields.Add(field);
                sectionViewModel.FormFields.Add(field);
            }

            // Runs over the whole accumulated list after every section, so a field in a later
            // section gets linked to a parent in an earlier one when its own section is built; the
            // last call covers the full form.
            AssociateParentChildFields(formFields);
            sectionViewModel.Name = section.Name;

            return sectionViewModel;
        }

        private static void AssociateParentChildFields(List<IFormField> formFields)
        {
            // Each field's ChildFields becomes every field whose ParentId equals its Id, and its
            // ParentField the first field whose Id equals its ParentId, or null if there is none.
            // Both are fully reassigned on every call, at a cost that grows quadratically with the
            // number of fields.
            formFields.ForEach(x => x.ChildFields = formFields.Where(y => y.ParentId == x.Id).ToList());
            formFields.ForEach(x => x.ParentField = formFields.FirstOrDefault(y => y.Id == x.ParentId));
        }
    }
}
