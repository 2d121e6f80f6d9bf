/*
 * Turns a form control description from the API into a concrete form field view model. CreateField
 * first calls CreateFormFieldObject, which gets a field data provider keyed by the control's
 * SourceId and switches on the control type to build the matching view model, then copies the
 * control's common attributes onto it. Client and matter fields that have a SourceId also get a
 * search data provider and search view model from the search factory. Radio, multiple-choice and
 * text-like controls copy the control's properties into ControlProperties, and an unknown control
 * type raises FormParseException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.ViewModel;
using TalraLio.Client.Common.UI.UserSearch.ViewModel;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using Unity;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms
{
    /// <summary>
    /// This class is responsible for the creation of concrete <see cref="IFormField" /> instances.
    /// </summary>
    /// <seealso cref="TalraLio.Client.Forms.Interfaces.IFieldBuilder" />
    public class FieldBuilder : IFieldBuilder
    {
        /// <summary>
        /// Responsible for the creation of field data providers.
        /// </summary>
        private readonly IFieldDataProviderFactory _fieldDataProviderFactory;

        /// <summary>
        /// Responsible for the creation of data providers for profiling forms.
        /// </summary>
        private readonly ISearchDataProviderFactory _searchDataProviderFactory;

        /// <summary>
        /// Provides functionalities to manage MultipleChoice field view models.
        /// </summary>
        private IMultipleChoiceFieldViewModelManager _manager;

        /// <summary>
        /// Z Index for Client Form Field For Searching Windows
        /// </summary>
        private const int SearchableClientFormFieldZIndex = 999;

        /// <summary>
        /// Z Index for Matter Form Field For Searching Windows
        /// </summary>
        private const int SearchableMatterFormFieldZIndex = 888;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBuilder" /> class.
        /// </summary>
        /// <param name="formDataProvider">The form data provider.</param>
        /// <param name="searchDataProviderFactory">Factory for data providers for client/matter search controls.</param>
        /// <param name="manager">The manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Parameter searchDataProviderFactory cannot be null
        /// </exception>
        public FieldBuilder(IFormDataProvider formDataProvider, ISearchDataProviderFactory searchDataProviderFactory, IMultipleChoiceFieldViewModelManager manager)
            : this(new FieldDataProviderFactory(formDataProvider, manager), searchDataProviderFactory, manager)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBuilder" /> class.
        /// </summary>
        /// <param name="fieldDataProviderFactory">The field data provider factory.</param>
        [InjectionConstructor]
        public FieldBuilder(IFieldDataProviderFactory fieldDataProviderFactory, ISearchDataProviderFactory searchDataProviderFactory, IMultipleChoiceFieldViewModelManager manager)
        {
            // Both factories are required because CreateFormFieldObject and
            // CreateSearchableFieldViewModel call them directly. The manager is stored as given.
            if (fieldDataProviderFactory == null)
            {
                throw new ArgumentNullException("fieldDataProviderFactory");
            }

            if (searchDataProviderFactory == null)
            {
                throw new ArgumentNullException("searchDataProviderFactory");
            }

            _fieldDataProviderFactory = fieldDataProviderFactory;
            _searchDataProviderFactory = searchDataProviderFactory;
            _manager = manager;
        }

        /// <summary>
        /// Creates a field based on the <see cref="!:formControl" />.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <returns>The concrete IFormField based on the formControl</returns>
        public IFormField CreateField(TalraLio.Client.API.Model.FormControl formControl)
        {
            // Type-specific setup, including ControlProperties, instruction text and Type, runs
            // before the shared attributes below are assigned.
            IFormField field = CreateFormFieldObject(formControl);
            field.CustomProfilingFieldName = formControl.CustomAttributeName;
            field.DefaultValue = formControl.DefaultValue;
            field.Id = formControl.Id;
            // Every built field starts enabled, whatever the control says.
            field.IsEnabled = true;
            field.Visible = formControl.Visible;
            field.IsRequired = formControl.Required;
            field.Order = formControl.Order;
            field.FieldName = formControl.DisplayName;
            // The automation id reuses the same CustomAttributeName as CustomProfilingFieldName
            // above.
            field.AutomationId = formControl.CustomAttributeName;
            field.SourceId = formControl.SourceId;
            field.ParentId = formControl.ParentId;
            field.SaveRecentValue = formControl.MRUEnabled;

            return field;
        }

        /// <summary>
        /// Creates the concrete field view model for the type of the form control.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <returns>The concrete IFormField</returns>
        private IFormField CreateFormFieldObject(TalraLio.Client.API.Model.FormControl formControl)
        {
            IFormField field;

            // A provider is created for every control type before the switch, so even the DateTime
            // and unknown types request one. A missing SourceId falls back to the default value of
            // its type.
            var dataProvider = _fieldDataProviderFactory.CreateFieldDataProvider(formControl.SourceId.GetValueOrDefault());
            // The raw integer type is cast unchecked, so a value with no matching case reaches the
            // default branch and throws.
            ControlType formControlType = (ControlType)formControl.Type;
            switch (formControlType)
            {
                case ControlType.Combo:
                    field = new SearchableMultipleChoiceFieldViewModel<Common.Infrastructure.FormFieldOptions.FormFieldOption>(dataProvider);
                    break;
                // RadioGroup and MultipleChoice build the same view model type. Only
                // MultipleChoice is then switched to allow several selections.
                case ControlType.RadioGroup:
                    field = new MultipleChoiceFieldViewModel<Common.Infrastructure.FormFieldOptions.FormFieldOption>(dataProvider);
                    PopulateCustomProperty(field, formControl);
                    break;
                case ControlType.CheckBox:
                    field = new CheckBoxFieldViewModel(dataProvider);
                    break;
                case ControlType.MultipleChoice:
                    field = new MultipleChoiceFieldViewModel<Common.Infrastructure.FormFieldOptions.FormFieldOption>(dataProvider);
                    PopulateCustomProperty(field, formControl);
                    // This must follow the construction on the line above, because
                    // SetAllowMultipleSelection casts to exactly this generic view model type.
                    SetAllowMultipleSelection(field);
                    break;
                case ControlType.TextBox:
                    // Only this exact, case-sensitive name turns a text box into a date view
                    // model. That view model gets no custom or instruction properties.
                    if (formControl.CustomAttributeName == "profiling_datetime")
                    {
                        field = new DateProfilingViewModel(dataProvider);
                    }
                    else
                    {
                        field = new SingleItemFieldViewModel<string>(dataProvider);
                        // PopulateInstructionCustomProperty picks its cast from formControl.Type.
                        // For TextBox that cast is to SingleItemFieldViewModel<string>, which
                        // matches the object built here.
                        PopulateInstructionCustomProperty(field, formControl);
                    }
                    break;
                case ControlType.Instruction:
                case ControlType.EmailMetaData:
                    field = new SingleItemFieldViewModel<string>(dataProvider);
                    PopulateInstructionCustomProperty(field, formControl);
                    break;
                case ControlType.NumberTextBox:
                    // Plain number boxes hold a decimal and get no properties. The placeholder
                    // variant below holds int?, matching the cast used in
                    // PopulateInstructionCustomProperty.
                    field = new SingleItemFieldViewModel<decimal>(dataProvider);
                    break;
                case ControlType.NumberTextBoxWithPlaceholder:
                    field = new SingleItemFieldViewModel<int?>(dataProvider);
                    PopulateInstructionCustomProperty(field, formControl);
                    break;
                case ControlType.Profiling:
                    field = new SingleItemFieldViewModel<string>(dataProvider);
                    break;
                case ControlType.ClientFormField:
                    // Dynamic values are switched on before the branch, so the plain string
                    // fallback also keeps this setting.
                    dataProvider.UseDynamicValues = true;
                    // A searchable field is built only with a SourceId, because its search
                    // provider is requested with the data provider's SourceId.
                    if (formControl.SourceId.HasValue)
                    {
                        // Client search fields use 999, above the matter fields' 888.
                        field = CreateSearchableFieldViewModel(dataProvider, SearchableClientFormFieldZIndex);
                    }
                    else
                    {
                        field = new SingleItemFieldViewModel<string>(dataProvider);
                    }

                    break;
                case ControlType.MatterFormField:
                    dataProvider.UseDynamicValues = true;
                    if (formControl.SourceId.HasValue)
                    {
                        field = CreateSearchableFieldViewModel(dataProvider, SearchableMatterFormFieldZIndex);
                    }
                    else
                    {
                        field = new SingleItemFieldViewModel<string>(dataProvider);
                    }
                    break;
                case ControlType.FilteredComboBox:
                    var comboViewModel = new MultipleChoiceFieldViewModel<Common.Infrastructure.FormFieldOptions.FormFieldOption>(dataProvider);
                    ((IMultipleChoiceFormField)comboViewModel).EditEnabled = true;
                    field = comboViewModel;
                    break;
                case ControlType.DateTime:
                    // The picker and the field view model each receive their own DateTimeWrapper
                    // instance.
                    var selectionViewModel = new DatePickerViewModel(new DateTimeWrapper());
                    // The picker's automation base comes from the control's CustomAttributeName,
                    // the same value CreateField later assigns as AutomationId.
                    selectionViewModel.SetAutomationBase(formControl.CustomAttributeName);

                    field = new DateTimeSelectionFieldViewModel(dataProvider, selectionViewModel, new DateTimeWrapper());
                    break;
                default:
                    // Any control type without a case stops the whole field build with this
                    // exception.
                    throw new FormParseException("Form Parse Error - It has not been possible to determine the type of a form field");
            }

            // Type is stored as the enum, which FormController compares when deciding on per-type
            // updates.
            field.Type = formControlType;
            return field;
        }

        /// <summary>
        /// Creates SearchableFieldViewModel for Matter and Client form fields MRU
        /// </summary>
        /// <param name="dataProvider">The dataProvider injected, either the ClientFormFieldDataProvider or the MatterFormFieldDataProvider</param>
        /// <param name="searchZIndex">The zIndex for Z Index for Client Form Field For Searching Windows</param>
        /// <returns>The View Model for the corresponding form to search</returns>
        private SearchableFieldViewModel CreateSearchableFieldViewModel(IFieldDataProvider dataProvider, int searchZIndex)
        {
            // The key here is the data provider's SourceId rather than the control's, so it relies
            // on the provider having been created for that same SourceId.
            var searchDataProvider = _searchDataProviderFactory.CreateDataValueProvider(dataProvider.SourceId);

            // The search starts idle, with the two column headers taken from localized resources.
            var searchViewModel = new SearchViewModel(searchDataProvider)
            {
                ColumnHeader1 = Resources.IdColumnHeader,
                ColumnHeader2 = Resources.NameColumnHeader,
                IsSearching = false,
            };

            // The same search data provider instance is shared by the search view model and the
            // field view model.
            return new SearchableFieldViewModel(searchDataProvider, searchViewModel)
            {
                SearchZIndex = searchZIndex,
            };
        }

        /// <summary>
        /// Copies every control property, by name, into the field's ControlProperties. Used for
        /// RadioGroup and MultipleChoice controls.
        /// </summary>
        private static void PopulateCustomProperty(IFormField field, TalraLio.Client.API.Model.FormControl formControl)
        {
            IFormField radioField = field;

            // Controls without properties leave ControlProperties as it was.
            if (formControl.Properties != null)
            {
                foreach (var property in formControl.Properties)
                {
                    // Each property goes in under its PropertyName. Property names are not checked
                    // for repeats before Add.
                    radioField.ControlProperties.Add(property.PropertyName, property.Value);
                }
            }
        }

        /// <summary>
        /// Used only for MultipleChoice. The cast throws if the field is any other type.
        /// </summary>
        private static void SetAllowMultipleSelection(IFormField field)
        {
            ((MultipleChoiceFieldViewModel<Common.Infrastructure.FormFieldOptions.FormFieldOption>)field).AllowMultipleSelection = true;
        }

        /// <summary>
        /// Populates the custom property to support instruction control.
        /// </summary>
        /// <param name="field">The IFormField.</param>
        /// <param name="formControl">The formControl.</param>
        private static void PopulateInstructionCustomProperty(IFormField field, TalraLio.Client.API.Model.FormControl formControl)
        {
            // formField stays null for control types without a case below, so no properties are
            // copied for them.
            IFormField formField = null;
            // The switch compares the raw integer type against the enum values, so each case casts
            // to the element type CreateFormFieldObject built for it.
            switch (formControl.Type)
            {
                case (int)ControlType.TextBox:
                case (int)ControlType.Instruction:
                case (int)ControlType.EmailMetaData:
                    formField = (SingleItemFieldViewModel<string>)field;
                    break;
                case (int)ControlType.NumberTextBoxWithPlaceholder:
                    formField = (SingleItemFieldViewModel<int?>)field;
                    break;
                default:
                    break;
            }

            // Both a property list and a recognized control type are needed before anything is
            // copied.
            if (formControl.Properties != null && formField != null)
            {
                foreach (var property in formControl.Properties)
                {
                    // Every property is added to ControlProperties, including the instruction text
                    // property itself.
                    formField.ControlProperties.Add(property.PropertyName, property.Value);

                    // InstructionTextProperty comes from the static import of
                    // TalraLio.NetCommon.Forms.
                    if (property.PropertyName == InstructionTextProperty)
                    {
                        formField.InstructionText = property.Value;
                        // Whitespace-only text is still stored but does not enable the
                        // instruction. This code only ever sets IsInstructionTextEnabled to true,
                        // never back to false.
                        if (!string.IsNullOrWhiteSpace(formField.InstructionText))
                        {
                            formField.IsInstructionTextEnabled = true;
                        }
                    }
                }
            }
        }
    }
}
