/*
 * Turns each stored form control into a designer field view model. CreateField asks
 * CreateFormFieldObject for a view model chosen by the control's numeric type, then copies the
 * settings every type shares onto it. CreateFormFieldObject first builds a field data provider
 * from the control's source id and hands it, with the event aggregator, to the chosen view model.
 * For some types it also copies the control's name/value properties through one of the Populate
 * helpers. Each helper casts to the view model class picked in the switch, so a type's case and
 * its helper must be changed together. A type with no case ends in a FormParseException.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.ViewModel;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Interfaces.DesignerInterfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Collections.Generic;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms
{
    public class FieldDesignerBuilder : IFieldDesignerBuilder
    {
        /// <summary>
        /// Makes the data provider handed to every field built here, one per field.
        /// </summary>
        private readonly IFieldDesignerDataProviderFactory _fieldDataProviderFactory;
        private readonly ISearchDataProviderFactory _searchDataProviderFactory;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly IEventAggregator _eventAggregator;

        public FieldDesignerBuilder(
            IFieldDesignerDataProviderFactory dataProviderFactory,
            ISearchDataProviderFactory searchDataProviderFactory,
            IApplicationDispatcherWrapper applicationDispatcherWrapper,
            IEventAggregator eventAggreator)
        {
            _fieldDataProviderFactory = dataProviderFactory;
            _searchDataProviderFactory = searchDataProviderFactory;
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _eventAggregator = eventAggreator;
        }

        public bool IsEditMode { get; set; }

        /// <summary>
        /// Builds the field through CreateFormFieldObject first, so an unknown control type throws
        /// before any shared setting is copied.
        /// </summary>
        public IFormField CreateField(FormControl formControl)
        {
            var field = CreateFormFieldObject(formControl, _eventAggregator);

            field.CustomProfilingFieldName = formControl.CustomAttributeName;
            field.DefaultValue = formControl.DefaultValue;
            field.Id = formControl.Id;
            // Fields always start enabled whatever the control says; only visibility, required
            // flag and order come from the control.
            field.IsEnabled = true;
            field.Visible = formControl.Visible;
            field.IsRequired = formControl.Required;
            field.Order = formControl.Order;
            field.FieldName = formControl.DisplayName;

            // This is to set the AutomationId for the root element of the UI field.
            field.AutomationId = formControl.CustomAttributeName;

            // A null SourceId marks free text; for such a control the data provider was built with
            // Guid.Empty, because GetValueOrDefault turns a null Guid into the empty one.
            if (formControl.SourceId != null)
            {
                field.IsFreeText = false;
            }
            else
            {
                field.IsFreeText = true;
            }

            return field;
        }

        public IFormField CreateFormFieldObject(FormControl formControl, IEventAggregator eventAggregator)
        {
            IFormField field;
            var dataProvider = _fieldDataProviderFactory.CreateDesignerFieldDataProvider(formControl.SourceId.GetValueOrDefault());
            // The stored integer is cast straight to ControlType; a number with no matching case
            // reaches the default branch below.
            var controlType = (ControlType)formControl.Type;

            switch (controlType)
            {
                case ControlType.ChoiceEnumerated:
                    field = new MultipleChoiceFieldDesignerViewModel(dataProvider, eventAggregator);
                    break;

                // ChoiceOther differs from ChoiceEnumerated only in copying control properties,
                // which can switch on the other-option entry.
                case ControlType.ChoiceOther:
                    field = new MultipleChoiceFieldDesignerViewModel(dataProvider, eventAggregator);
                    PopulateOtherOptionCustomProperty(field, formControl);
                    break;

                case ControlType.MathLogical:
                    field = new CheckBoxFieldDesignerViewModel(dataProvider, eventAggregator);
                    break;

                // TextMulti reuses the multiple-choice view model, with the other-option
                // properties copied and multiple selection switched on.
                case ControlType.TextMulti:
                    field = new MultipleChoiceFieldDesignerViewModel(dataProvider, eventAggregator);
                    PopulateOtherOptionCustomProperty(field, formControl);
                    setAllowMultipleSelection(field);
                    break;

                // The three text types share one string view model and take instruction text from
                // their properties; PopulateInstructionCustomProperty must cast to this same
                // generic type.
                case ControlType.TextSingle:
                case ControlType.TextMedical:
                case ControlType.TextAddress:
                    field = new SingleItemFieldDesignerViewModel<string>(dataProvider, eventAggregator);
                    PopulateInstructionCustomProperty(field, formControl);
                    break;

                // Numeric copies no control properties, unlike AddressNumber below, whose nullable
                // int view model takes instruction text.
                case ControlType.Numeric:
                    field = new SingleItemFieldDesignerViewModel<decimal>(dataProvider, eventAggregator);
                    break;
                case ControlType.AddressNumber:
                    field = new SingleItemFieldDesignerViewModel<int?>(dataProvider, eventAggregator);
                    PopulateInstructionCustomProperty(field, formControl);
                    break;
                case ControlType.Image:
                    field = new SingleItemFieldDesignerViewModel<string>(dataProvider, eventAggregator);
                    break;

                // Search lists are multiple-choice fields with editing switched on through the
                // designer interface.
                case ControlType.SearchEnumerated:
                    var searchMultipleField = new MultipleChoiceFieldDesignerViewModel(dataProvider, eventAggregator);
                    ((IMultipleChoiceDesignerFormField)searchMultipleField).EditEnabled = true;
                    field = searchMultipleField;
                    break;

                case ControlType.DateTime:
                    // The date picker gets the control's custom attribute name as its automation
                    // base, the same value CreateField later sets as the field's AutomationId.
                    var dateViewModel = new DatePickerViewModel(new DateTimeWrapper());
                    dateViewModel.SetAutomationBase(formControl.CustomAttributeName);
                    field = new DateTimeSelectionFieldDesignerViewModel(dataProvider, dateViewModel, new DateTimeWrapper(), eventAggregator);
                    break;

                case ControlType.SearchIndecisive:
                    field = new SearchProfilingFieldDesignerViewModel(dataProvider, eventAggregator);
                    break;

                case ControlType.SearchPositive:
                    field = new SearchProfilingFieldDesignerViewModel(dataProvider, eventAggregator);
                    break;

                case ControlType.Custom:
                    // Reads CustomControlId.Value, so a Custom control must carry a custom control
                    // id; all of its properties are then copied without filtering.
                    field = new CustomControlDesignerViewModel(dataProvider, eventAggregator, new BitmapImageWrapper())
                    {
                        CustomControlId = formControl.CustomControlId.Value
                    };
                    PopulateControlProperties(field, formControl);
                    break;

                default:
                    // we want to crash explicitly here since we're dealing with live clients
                    throw new FormParseException("Form Parse Error - It has not been possible to determine the type of a form field");
            }

            // Set for every type that gets past the switch, so callers such as the controller can
            // branch on Type.
            field.Type = controlType;

            return field;
        }

        /// <summary>
        /// Valid only for fields built as MultipleChoiceFieldDesignerViewModel; for any other class
        /// the cast throws InvalidCastException.
        /// </summary>
        private void setAllowMultipleSelection(IFormField field)
        {
            ((MultipleChoiceFieldDesignerViewModel)field).AllowMultipleSelection = true;
        }

        /// <summary>
        /// Copies every property into ControlProperties and switches the other option on when a
        /// property named OtherOptionProperty is present. It never switches it off, and a null
        /// Properties list leaves the field untouched.
        /// </summary>
        private void PopulateOtherOptionCustomProperty(IFormField field, FormControl formControl)
        {
            var multipleChoiceFormField = (MultipleChoiceFieldDesignerViewModel)field;

            if (formControl.Properties != null && multipleChoiceFormField != null)
            {
                foreach (FormControlProperty property in formControl.Properties)
                {
                    multipleChoiceFormField.ControlProperties.Add(property.PropertyName, property.Value);

                    if (property.PropertyName == OtherOptionProperty)
                    {
                        multipleChoiceFormField.IsAllowOtherOptionEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the cast from the control's raw type so that it matches the generic argument used
        /// in CreateFormFieldObject; any other type returns without copying properties.
        /// </summary>
        private void PopulateInstructionCustomProperty(IFormField field, FormControl formControl)
        {
            IFormField convertedField = null;

            switch (formControl.Type)
            {
                case (int)ControlType.TextSingle:
                case (int)ControlType.TextMedical:
                case (int)ControlType.TextAddress:
                    convertedField = (SingleItemFieldDesignerViewModel<string>)field;
                    break;

                case (int)ControlType.AddressNumber:
                    convertedField = (SingleItemFieldDesignerViewModel<int?>)field;
                    break;
                default:
                    return;
            }

            if (formControl.Properties != null && convertedField != null)
            {
                foreach (FormControlProperty property in formControl.Properties)
                {
                    convertedField.ControlProperties.Add(property.PropertyName, property.Value);

                    if (property.PropertyName == InstructionTextProperty)
                    {
                        convertedField.InstructionText = property.Value;

                        // The instruction text is stored even when blank, but only non-whitespace
                        // text enables it: a value of "  " is kept while IsInstructionTextEnabled
                        // stays as it was.
                        if (!string.IsNullOrWhiteSpace(convertedField.InstructionText))
                        {
                            convertedField.IsInstructionTextEnabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the properties as they are through the IFormField interface, so it needs no cast
        /// and works for any field class.
        /// </summary>
        private void PopulateControlProperties(IFormField field, FormControl formControl)
        {
            if (formControl.Properties != null)
            {
                foreach (FormControlProperty property in formControl.Properties)
                {
                    field.ControlProperties.Add(property.PropertyName, property.Value);
                }
            }
        }
    }
}
