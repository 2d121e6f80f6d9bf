/*
 * Converts one designer form field into an API FormControl. A switch on the control type casts the
 * field to its concrete view model and derives a default value string, a list of selectable data
 * values and a source id. Choice controls then get their source id from the data provider.
 * Client-search fields share state across calls: a search combo box records its control id, and
 * later search text fields use it as their filter control, so the combo box must be converted
 * first. Some cases write back onto the field view model before the FormControl is built from it.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using System;
using System.Globalization;
using System.Windows;
using ControlType = TalraLio.NetCommon.Forms.ControlType;

namespace TalraLio.Client.Forms.Converters.Form
{
    public class FormFieldDesignerViewModelConverter
    {
        #region Private fields

        private Guid _viewModelId;
        private IFormDesignerDataProvider _dataProvider;
        /// <summary>
        /// Id of the last search combo box converted; null until one is seen, and kept across calls
        /// and containers until another combo box replaces it.
        /// </summary>
        private Guid? _clientSearchId;

        private const char ValueDelimiter = '|';

        #endregion

        #region Public Properties

        public Guid ViewModelId
        {
            get { return _viewModelId; }
            set { _viewModelId = value; }
        }

        public IFormDesignerDataProvider DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        #endregion

        #region Public Methods

        public FormControl ToApiModel(IFormField formField)
        {
            var defaultValue = string.Empty;
            List<DataValue> dataValues = null;
            var order = 0;
            var controlType = formField.Type;
            // Guid.Empty remains the source id for every type that neither sets it nor gets one
            // from the data provider.
            var sourceId = (Guid?)Guid.Empty;
            // Fixed source ids: the first goes to a search combo box and the second to a search
            // text field, each only when its search button is visible.
            var searchId = new Guid("{AD251AA2-6E25-4B12-9DCF-A34D1D5E96EC}");
            var searchListOfValueId = new Guid("{2F164346-6EA4-4DBF-9665-8C851CD7AC5E}");
            // Generated before the switch so a search combo box can record it in _clientSearchId
            // and the same id ends up on the returned control.
            var formControlId = Guid.NewGuid();

            // Any exception in this block, such as a failed cast, a null view model, an empty
            // ItemFields list or a null data provider, is swallowed, and the control is still
            // returned with whatever values were set before the failure.
            try
            {

                switch (controlType)
                {
                    case ControlType.CheckBox:
                        // The checkbox state becomes "1" when checked and "0" when not; this hard
                        // cast throws for any other field type, leaving the default empty.
                        var isSelected = ((FieldViewModelBase<bool>)formField).CurrentValue;
                        if (isSelected)
                        {
                            defaultValue = "1";
                        }
                        else
                        {
                            defaultValue = "0";
                        }
                        break;

                    case ControlType.ListBox:
                        var listBoxItems = ((MultipleChoiceFieldDesignerViewModel)formField);
                        var tempDefaultValues = string.Empty;

                        foreach (var listBoxItem in listBoxItems.Items)
                        {
                            if (listBoxItem.IsSelected)
                            {
                                // Each selected value is followed by the shared delimiter; for
                                // items A, B and C with A and C selected the string is A,
                                // delimiter, C, delimiter until trimmed.
                                tempDefaultValues += listBoxItem.Value + TalraLio.NetCommon.Forms.ValueDelimiter;
                            }
                        }
                        // TrimEnd drops the trailing delimiter, giving A, delimiter, C; with
                        // nothing selected the result stays empty.
                        defaultValue = tempDefaultValues.TrimEnd(TalraLio.NetCommon.Forms.ValueDelimiter.ToCharArray());

                        // Every item becomes a data value, selected or not, in collection order
                        // with Order counting up from 0; the item value is the Id and the display
                        // name the Value.
                        dataValues = new List<DataValue>();
                        foreach (var item in ((MultipleChoiceFieldDesignerViewModel)formField).Items)
                        {
                            var ctrlDataValue = new DataValue
                            {
                                Id = item.Value,
                                Value = item.DisplayName,
                                Order = order,
                                IdType = 0,
                                SourceId = Guid.Empty
                            };
                            dataValues.Add(ctrlDataValue);
                            order++;
                        }
                        break;

                    case ControlType.DropDown:
                        // With nothing selected the default value is empty, as for a list box.
                        var formFieldOption = ((MultipleChoiceFieldDesignerViewModel)formField).SelectedItem;
                        defaultValue = formFieldOption != null ? formFieldOption.Value : string.Empty;

                        dataValues = new List<DataValue>();
                        foreach (var item in ((MultipleChoiceFieldDesignerViewModel)formField).Items)
                        {
                            var ctrlDataValue = new DataValue()
                            {
                                Id = item.Value,
                                Value = item.DisplayName,
                                Order = order,
                                IdType = 0,
                                SourceId = Guid.Empty
                            };
                            dataValues.Add(ctrlDataValue);
                            order++;
                        }
                        break;

                    case ControlType.Text:
                        var textFieldModel = formField as FieldViewModelBase<string>;
                        // A null current value becomes an empty string, the same rule the Label,
                        // TextArea and Label2D cases use.
                        defaultValue = string.IsNullOrEmpty(textFieldModel.CurrentValue) ? string.Empty : textFieldModel.CurrentValue;
                        break;

                    case ControlType.ComboBox:
                        // Reuses the formFieldOption variable declared in the DropDown case; combo
                        // boxes map like drop-downs, with the selected value as default and every
                        // item as a data value.
                        formFieldOption = ((MultipleChoiceFieldDesignerViewModel)formField).SelectedItem;
                        defaultValue = formFieldOption != null ? formFieldOption.Value : string.Empty;

                        dataValues = new List<DataValue>();
                        foreach (var item in ((MultipleChoiceFieldDesignerViewModel)formField).Items)
                        {
                            var ctrlDataValue = new DataValue
                            {
                                Id = item.Value,
                                Value = item.DisplayName,
                                Order = order,
                                IdType = 0,
                                SourceId = Guid.Empty
                            };
                            dataValues.Add(ctrlDataValue);
                            order++;
                        }
                        break;

                    case ControlType.Label:
                        var labelModel = formField as FieldViewModelBase<string>;
                        defaultValue = string.IsNullOrEmpty(labelModel.CurrentValue) ? string.Empty : labelModel.CurrentValue;
                        break;

                    case ControlType.Number:
                        var numberFieldModel = formField as FieldViewModelBase<decimal>;
                        // A decimal's ToString is never empty, so the default is always its text
                        // in the current culture, for example "0" for an unset field.
                        defaultValue = string.IsNullOrEmpty(numberFieldModel.CurrentValue.ToString()) ? string.Empty : numberFieldModel.CurrentValue.ToString();
                        break;

                    case ControlType.Date:
                        // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset date
                        // gives a null default rather than an empty string; any other date is
                        // written in the invariant culture format.
                        var date = Convert.ToDateTime(null);
                        var dateModel = formField as FieldViewModelBase<DateTime>;
                        defaultValue = Convert.ToDateTime(dateModel.CurrentValue) == date ? null : Convert.ToString(dateModel.CurrentValue, CultureInfo.InvariantCulture);
                        break;
                    case ControlType.TextArea:
                        var textAreaFieldModel = formField as FieldViewModelBase<string>;
                        defaultValue = string.IsNullOrEmpty(textAreaFieldModel.CurrentValue) ? string.Empty : textAreaFieldModel.CurrentValue;
                        break;
                    case ControlType.Label2D:
                        var label2DModel = formField as FieldViewModelBase<string>;
                        defaultValue = string.IsNullOrEmpty(label2DModel.CurrentValue) ? string.Empty : label2DModel.CurrentValue;
                        break;
                    case ControlType.ContactCode:
                        var contactCode = formField as FieldViewModelBase<int?>;
                        // For a null contact code ToString returns an empty string, so the default
                        // is empty; 42 would give "42".
                        defaultValue = string.IsNullOrEmpty(contactCode.CurrentValue.ToString()) ? string.Empty : contactCode.CurrentValue.ToString();
                        break;
                    case ControlType.ClientSearchComboBox:
                        // ItemFields[0] must exist, or the index throws and the catch skips these
                        // settings. Name and required flag are copied from that first item field;
                        // the two branches differ only in the source id.
                        if (((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsSearchButtonVisible)
                        {
                            sourceId = searchId;
                            formField.FieldName = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].FieldName;
                            formField.IsRequired = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsRequired;
                            // Remembered for later search text fields, which take this id as their
                            // filter control.
                            _clientSearchId = formControlId;
                        }
                        else
                        {
                            sourceId = null;
                            formField.FieldName = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].FieldName;
                            formField.IsRequired = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsRequired;
                            _clientSearchId = formControlId;
                        }
                        break;
                    case ControlType.ClientSearchText:
                        if (((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsSearchButtonVisible)
                        {
                            sourceId = searchListOfValueId;
                            formField.FieldName = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].FieldName;
                            formField.IsRequired = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsRequired;
                            formField.Visible = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsEnabled;
                            // Links the text field to the last converted search combo box, or null
                            // if none has been converted yet; Visible is taken from the item
                            // field's IsEnabled.
                            formField.FilterControlId = _clientSearchId;
                        }
                        else
                        {
                            sourceId = null;
                            formField.FieldName = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].FieldName;
                            formField.IsRequired = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsRequired;
                            formField.Visible = ((SearchProfilingFieldDesignerViewModel)formField).ItemFields[0].IsEnabled;
                            formField.FilterControlId = _clientSearchId;
                        }
                        break;
                    case ControlType.CustomControl:
                        sourceId = null;
                        var customControlViewModel = ((CustomControlDesignerViewModel)formField).CustomControlViewModel;
                        formField.FieldName = customControlViewModel.FieldName;
                        // Called before ControlProperties is copied onto the field, so the copy
                        // reflects whatever this call sets.
                        customControlViewModel.SetCustomControlFieldsProperty();
                        formField.ControlProperties = customControlViewModel.ControlProperties;

                        break;

                }

                // Only ListBox, DropDown and ComboBox build data values, so only they have their
                // source id replaced by the id the data provider returns for the list.
                if (dataValues != null)
                {
                    sourceId = _dataProvider.GetDataSourceId(dataValues);
                }
            }
            catch (Exception)
            {
            }

            // Built from the field after the switch, so it carries the name, required, visible,
            // filter and property changes made above; CustomControlId is null unless the field is
            // a CustomControlDesignerViewModel.
            return new FormControl
            {
                Id = formControlId,
                ContainerId = _viewModelId,
                CustomAttributeName = formField.CustomProfilingFieldName,
                DisplayName = formField.FieldName,
                Order = formField.Order,
                DefaultValue = defaultValue,
                Required = formField.IsRequired,
                Visible = formField.Visible,
                SourceId = sourceId,
                Type = ((int)formField.Type),
                FilterControlId = formField.FilterControlId,
                CustomControlId = (formField as CustomControlDesignerViewModel)?.CustomControlViewModel.Id,
                Properties = GetControlProperties(formField)
            };
        }

        /// <summary>
        /// Each key and value of the field's ControlProperties becomes a property with a new id;
        /// null ControlProperties give an empty list.
        /// </summary>
        private List<FormControlProperty> GetControlProperties(IFormField field)
        {
            var properties = new List<FormControlProperty>();

            if (field.ControlProperties != null)
                foreach (var controlProperty in field.ControlProperties)
                {
                    var ctrlProperty = new FormControlProperty()
                    {
                        Id = Guid.NewGuid(),
                        PropertyName = controlProperty.Key,
                        Value = controlProperty.Value
                    };
                    properties.Add(ctrlProperty);
                }

            return properties;
        }

        #endregion
    }
}
