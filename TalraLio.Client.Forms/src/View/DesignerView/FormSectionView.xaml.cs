/*
 * Handles drag and drop for one section of the form designer. It covers two kinds of drag: new
 * fields dragged from a palette, which carry DropData, and existing fields being moved, which
 * carry DesignerReorderDropData while the dragged field sits in UnityHelper.FormField. The reorder
 * path starts in PreviewMouseLeftButtonDown, which records the start point, and PreviewMouseMove,
 * which starts DoDragDrop once the pointer passes the system drag distance. On each DragOver the
 * control works out InsertIndex from the pointer position over FieldsCollection. It stores the
 * target section, keeps a DragDrop-typed placeholder field at the computed slot and writes
 * UnityHelper.InsertIndex. The Drop handler reads that state. It removes the placeholder, then
 * either builds new field view models in CreateFields or moves the dragged field with
 * ReorderOtherFields or ReorderClientMatterField. It keeps a ClientMatterProfile row and its
 * MatterProfile field together.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.UI.DatePicker.ViewModel;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using TalraLio.Client.Forms.Constants;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerView
{
    using Client.Common.Infrastructure.Wrappers;

    /// <summary>
    /// Interaction logic for FormSectionView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FormSectionView : UserControl
    {
        public FormSectionView()
        {
            InitializeComponent();
        }


        #region Drag and Drop

        /// <summary>
        /// These drag-target values are rewritten by UserControl_DragOver on every drag-over event.
        /// In this class, InsertIndex is the only one the drop and reorder methods read back.
        /// </summary>
        public UIElement VisualTarget { get; private set; }
        public Point DropPosition { get; private set; }
        public Orientation VisualTargetOrientation { get; private set; }
        public FlowDirection VisualTargetFlowDirection { get; private set; }
        public CollectionViewGroup TargetGroup { get; private set; }
        /// <summary>
        /// This is the item container index under the pointer, plus one when the pointer is past
        /// the item's midpoint. When the pointer is over no item it equals the item count, which
        /// means append.
        /// </summary>
        public int InsertIndex { get; private set; }
        public IEnumerable TargetCollection { get; private set; }
        public object TargetItem { get; private set; }
        public UIElement VisualTargetItem { get; private set; }
        /// <summary>
        /// These are flags. Before or After comes from the half of the item under the pointer, and
        /// TargetItemCenter is OR-ed in when the pointer is in the middle band.
        /// </summary>
        public RelativeInsertPosition InsertPosition { get; private set; }

        /// <summary>
        /// A custom control tag starts with this text and is followed directly by a 36-character
        /// GUID in hyphenated form.
        /// </summary>
        private const string CustomControlPrefix = "CustomControl('";
        /// <summary>
        /// This holds the next Order value for a created field. It stays at zero until the first
        /// palette drop seeds it from the section's field count, and it keeps growing across later
        /// drops.
        /// </summary>
        private int _index;
        /// <summary>
        /// Holds the field currently being built. CreateSingleFieldItem also assigns it, so its
        /// value carries over between calls.
        /// </summary>
        private IFormField _field;
        /// <summary>
        /// This is the placeholder row of type DragDrop that DragOver inserts to show where the
        /// drop will land. Drop removes it before any real field is added.
        /// </summary>
        private IFormField _dummyField;
        private UIElement _item;
        private ItemsControl _itemParent;
        /// <summary>
        /// DragOver sets this to the DataContext section, so the drop and reorder methods work on
        /// the section that last saw a drag-over.
        /// </summary>
        private ISectionViewModel _targetSection;
        /// <summary>
        /// Records where the left button went down, measured against the same null reference
        /// element that PreviewMouseMove uses for its distance check.
        /// </summary>
        private Point _startPosition;
        /// <summary>
        /// Maps the palette tag to a new field view model, gives it an identity and an Order
        /// through CreateFieldProperties, and adds it to the section. The "_Section" tag adds
        /// nothing. The client-matter tag adds two fields and returns early.
        /// </summary>
        private void CreateFields(DropData dropData)
        {
            var viewModel = DataContext as ISectionViewModel;
            // Seeds the order counter on the first drop. For example, a section with 3 fields
            // gives _index 3, so the first new field gets Order 3 and _index moves on to 4.
            if (_index == 0)
            {
                _index = viewModel.FormFields.Count;
            }
            switch (dropData.fieldControlTag)
            {
                case "_TextBoxProfile":
                    _field = CreateSingleFieldItem("TextBox", dropData.EventAggregator);
                    _field.Type = ControlType.TextBoxProfile;
                    _field.IsInstructionTextEnabled = true;
                    _field.FieldName = Properties.Resources.FieldTextBoxLabel;
                    break;
                case "_largeTextBoxProfile":
                    _field = CreateSingleFieldItem("LargeTextBox", dropData.EventAggregator);
                    _field.Type = ControlType.LargeTextBoxProfile;
                    _field.IsInstructionTextEnabled = true;
                    _field.FieldName = Properties.Resources.FieldNoteLabel;
                    break;
                case "_externalIdProfile":
                    _field = CreateSingleFieldItem("_externalIdProfile", dropData.EventAggregator);
                    _field.Type = ControlType.ExternalIdProfile;
                    _field.IsInstructionTextEnabled = true;
                    _field.FieldName = Properties.Resources.FieldExternalIdLabel;
                    _field.CustomProfilingFieldName = "_externalIdProfile";
                    // Marks the external ID field as single-instance. The same is done below for
                    // the page count field and for custom controls.
                    this.SetSingleInstanceOnly(_field);
                    break;
                case "_attachmentPageCountProfile":
                    _field = CreateSingleFieldItem("_attachmentPageCountProfile", dropData.EventAggregator);
                    _field.Type = ControlType.AttachmentPageCountProfile;
                    _field.IsInstructionTextEnabled = true;
                    _field.FieldName = Properties.Resources.FieldAttachmentPageCountLabel;
                    _field.CustomProfilingFieldName = "_attachmentPageCountProfile";
                    this.SetSingleInstanceOnly(_field);
                    break;
                case "_numericTextBoxProfile":
                    _field = CreateSingleFieldItem("NumericTextBox", dropData.EventAggregator);
                    _field.Type = ControlType.NumericTextBoxProfile;
                    _field.FieldName = Properties.Resources.FieldNumericTextBoxLabel;
                    break;
                case "_comboBoxProfile":
                    // Drop lists, checkbox groups and radio buttons all start from the same two
                    // default options, with the first one preselected.
                    _field = CreateMultipleChoiceFieldControl(dropData.EventAggregator);
                    _field.Type = ControlType.DropListProfile;
                    _field.FieldName = Properties.Resources.FieldComboBoxLabel;
                    break;
                case "_checkBoxProfile":
                    _field = new CheckBoxFieldDesignerViewModel(null, dropData.EventAggregator)
                    {
                        Type = ControlType.CheckBoxProfile,
                        FieldName = Properties.Resources.FieldCheckBoxLabel
                    };
                    break;
                case "_multiCheckBoxProfile":
                    _field = CreateMultipleChoiceFieldControl(dropData.EventAggregator);
                    _field.Type = ControlType.MultiCheckBoxProfile;
                    _field.FieldName = Properties.Resources.FieldCheckBoxGroupLabel;
                    break;
                case "_radioButtonProfile":
                    _field = CreateMultipleChoiceFieldControl(dropData.EventAggregator);
                    _field.Type = ControlType.RadioButtonProfile;
                    _field.FieldName = Properties.Resources.FieldRadioButtonLabel;
                    break;
                case "_dateTimeProfile":
                    // The date-time field gets its own DatePickerViewModel, and both it and the
                    // field receive a fresh DateTimeWrapper.
                    var dateTimeViewModel = new DatePickerViewModel(new DateTimeWrapper());
                    _field = new DateTimeSelectionFieldDesignerViewModel(null, dateTimeViewModel, new DateTimeWrapper(), dropData.EventAggregator)
                    {
                        Type = ControlType.DateTimeProfile,
                        FieldName = Properties.Resources.FieldDateTimeLabel,
                    };
                    break;
                case "_instructionProfile":
                    _field = CreateSingleFieldItem("TextBox", dropData.EventAggregator);
                    _field.Type = ControlType.InstructionProfile;
                    _field.FieldName = Properties.Resources.TxtNewInstruction;
                    break;
                // Section drops create no field here. DragOver also returns early for this tag
                // without handling the event.
                case "_Section":
                    return;
                // Builds a hidden, disabled ClientMatterProfile row that holds one hidden Matter
                // item. Once that row is added, a visible client-and-matter search field is
                // inserted directly after it.
                case "_clientMatterProfile":
                    var clientMatterViewModel = new SearchProfilingFieldDesignerViewModel(null, dropData.EventAggregator);
                    var clientMatterItemFields = new ObservableCollection<SingleItemFieldDesignerViewModel<string>>();
                    var singleItemFieldDesignerViewModel = new SingleItemFieldDesignerViewModel<string>(null, dropData.EventAggregator)
                    {
                        FieldName = Properties.Resources.FieldMatter,
                        Visible = false,
                        IsSearchButtonVisible = true
                    };
                    clientMatterItemFields.Add(singleItemFieldDesignerViewModel);
                    clientMatterViewModel.ItemFields = clientMatterItemFields;
                    _field = clientMatterViewModel;
                    // The profile row gets a name from the counter. For example, _index 3 gives
                    // "field4". CreateFieldProperties is not called for this row, so it gets its
                    // Id here and its Order below.
                    _field.CustomProfilingFieldName = "field" + (_index + 1);
                    _field.Id = Guid.NewGuid();
                    _field.IsEnabled = false;
                    _field.Visible = false;
                    _field.Type = ControlType.ClientMatterProfile;
                    // If the section already has this control, the drop adds nothing at all, not
                    // even the matter field.
                    if(viewModel.HasExistingInstanceOfControl(_field))
                    {
                        return;
                    }

                    _field.Order = _index + 1;
                    // The empty tag means this add is not given a "DragDrop" tag. A false result
                    // stops the case before the matter field is created.
                    var isAdded = viewModel.AddFormFields(_field, string.Empty, false);
                    if (!isAdded)
                    {
                        return;
                    }

                    clientMatterViewModel.ItemFields[0].IsEnabled = true;

                    // Finds the profile row by type so the matter field can be placed at that
                    // row's index plus one. For example, a row at index 4 gives an insert position
                    // of 5.
                    var matterProfilingItem =
                        viewModel.FormFields.Where(x => x.Type == ControlType.ClientMatterProfile)
                            .FirstOrDefault();
                    var index = viewModel.FormFields.IndexOf(matterProfilingItem);

                    _field = CreateClientMatterField(dropData.EventAggregator);
                    _field.Type = ControlType.MatterProfile;

                    // The matter field gets Order _index, and _index is then raised twice in
                    // total. For example, with _index 3 the profile row gets Order 4, the matter
                    // field gets Order 3, and _index ends at 5.
                    CreateFieldProperties(_field);

                    UnityHelper.InsertIndex = index + 1;
                    viewModel.AddFormFields(_field, "DragDrop", false);
                    _index = _index + 1;
                    return;
                default:
                {
                    // For example, a tag of the prefix followed by a GUID is cut at position 15
                    // for 36 characters. A malformed GUID makes Guid.Parse throw, and the catch in
                    // UserControl_Drop swallows that exception.
                    if (dropData.fieldControlTag != null && dropData.fieldControlTag.StartsWith(CustomControlPrefix))
                    {
                        var guid =
                            Guid.Parse(dropData.fieldControlTag.Substring(CustomControlPrefix.Length, 36));
                        // ExtendedData must be a CustomControlViewModel, or the cast throws. The
                        // section view model builds and returns the field.
                        _field = viewModel.AddCustomControl(guid, (CustomControlViewModel)dropData.ExtendedData);
                        this.SetSingleInstanceOnly(_field);
                    }

                    break;
                }
            }

            // Every other case reaches this point. The "_Section" and client-matter cases have
            // already returned.
            if (dropData.fieldControlTag != "_clientMatterProfile")
            {
                CreateFieldProperties(_field);
                var isMatterProfileFieldPresent =
                viewModel.FormFields.Any(item => item.Type == ControlType.MatterProfile);

                var clientMatterProfileItem =
                viewModel.FormFields.Where(item => item.Type == ControlType.ClientMatterProfile)
                               .FirstOrDefault();

                // IndexOf returns -1 when there is no profile row. The isMatterProfileFieldPresent
                // check guards that case in the condition below.
                int clientMatterIndex = this._targetSection.FormFields.IndexOf(clientMatterProfileItem);

                // A drop in the slot right after the profile row would split it from its matter
                // field. The new field is inserted at the profile row's index instead, which puts
                // it before the pair. For example, with the row at 2 and the matter field at 3, a
                // drop at slot 3 inserts at 2.
                if (isMatterProfileFieldPresent && clientMatterIndex + 1 == this.InsertIndex)
                {
                    clientMatterIndex = viewModel.FormFields.IndexOf(clientMatterProfileItem);
                    UnityHelper.InsertIndex = clientMatterIndex;
                    viewModel.AddFormFields(_field, "DragDrop", false);
                    return;
                }

                viewModel.AddFormFields(_field, "DragDrop", false);
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the field does not implement IFormFieldDesigner.
        /// </summary>
        private void SetSingleInstanceOnly(IFormField field)
        {
            ((IFormFieldDesigner)field).AllowSingleInstanceOnly = true;
        }

        /// <summary>
        /// Gives each new field a fresh Id and an Order taken from _index, then advances _index. A
        /// generated name such as "field_" plus 32 hex digits with no hyphens ("N" format) is set
        /// only when the field has no name yet, so the preset names of single-instance fields are
        /// kept.
        /// </summary>
        private void CreateFieldProperties(IFormField field)
        {
            var guid = Guid.NewGuid();
            if (string.IsNullOrEmpty(field.CustomProfilingFieldName))
            {
                field.CustomProfilingFieldName = "field_" + guid.ToString("N");
            }

            field.Id = guid;
            field.IsEnabled = true;
            field.Visible = true;
            field.Order = _index;
            _index++;
        }

        /// <summary>
        /// The key picks the value type: string for text, large text and external ID, int? for page
        /// count, and decimal for numeric. Any other key returns _field unchanged.
        /// </summary>
        private IFormField CreateSingleFieldItem(string type, IEventAggregator eventAggregator)
        {
            switch (type)
            {
                case "TextBox":
                case "LargeTextBox":
                case "_externalIdProfile":
                    _field = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator);
                    break;
                case "_attachmentPageCountProfile":
                    _field = new SingleItemFieldDesignerViewModel<int?>(null, eventAggregator);
                    break;
                case "NumericTextBox":
                    _field = new SingleItemFieldDesignerViewModel<decimal>(null, eventAggregator);
                    break;
            }

            return _field;
        }

        /// <summary>
        /// Builds a multiple-choice field with two new options from the resources and selects the
        /// first option.
        /// </summary>
        private MultipleChoiceFieldDesignerViewModel CreateMultipleChoiceFieldControl(IEventAggregator eventAggregator)
        {
            var multipleChoiceField = new MultipleChoiceFieldDesignerViewModel(null, eventAggregator);
            var items = new ObservableCollection<FormFieldOption>();
            var option = new FormFieldOption()
            {
                Value = Properties.Resources.Option1Value,
                DisplayName = Properties.Resources.Option1,
                SortOrder = 1,
                Id = Guid.NewGuid()
            };
            items.Add(option);
            multipleChoiceField.SelectedItem = option;
            option = new FormFieldOption()
            {

                Value = Properties.Resources.Option2Value,
                DisplayName = Properties.Resources.Option2,
                SortOrder = 1,
                Id = Guid.NewGuid()
            };
            items.Add(option);
            multipleChoiceField.Items = items;
            return multipleChoiceField;
        }

        /// <summary>
        /// Builds the visible search field that follows the profile row. It has a Client item and a
        /// Matter item, each with its own Id and a visible search button.
        /// </summary>
        private IFormField CreateClientMatterField(IEventAggregator eventAggregator)
        {
            var searchProfilingField = new SearchProfilingFieldDesignerViewModel(null, eventAggregator);
            var itemFields = new ObservableCollection<SingleItemFieldDesignerViewModel<string>>();
            var clientProfiling = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator) { Id = Guid.NewGuid(), FieldName = Properties.Resources.FieldClient, Visible = true, IsSearchButtonVisible = true };
            itemFields.Add(clientProfiling);
            var matterProfiling = new SingleItemFieldDesignerViewModel<string>(null, eventAggregator) { Id = Guid.NewGuid(), FieldName = Properties.Resources.FieldMatter, Visible = true, IsSearchButtonVisible = true };
            itemFields.Add(matterProfiling);
            searchProfilingField.ItemFields = itemFields;
            return searchProfilingField;
        }

        /// <summary>
        /// For a cross-section move of a field whose type supports visibility conditions, publishes
        /// VisibilityConditionAffectedEvent so the change can be accepted or rejected. The callback
        /// result is read only after Publish returns, so a callback that runs later cannot stop
        /// this drop.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            try
            {
                var viewModel = DataContext as ISectionViewModel;
                var continueDrop = true;

                if (DropToAnotherSection() && UnityHelper.FormField != null &&
                VisibilityCondition.SupportedVisibilityConditionControlTypes.Contains(UnityHelper.FormField.Type))
                {
                    var eventAggregator = UnityHelper.UnityContainer.Resolve<IEventAggregator>();

                    eventAggregator.GetEvent<VisibilityConditionAffectedEvent>().Publish(
                            new VisibilityConditionAffectedEventArgs(VisibilityConditionAffectedEventSource.MoveFieldBetweenSections,
                            new[] { UnityHelper.FormField }, changeAccepted =>
                            {
                                continueDrop = changeAccepted;
                            }));
                }

                if (!continueDrop)
                {
                    return;
                }


                // The placeholder is removed first so the real field does not sit beside it in the
                // collection.
                if (_dummyField != null && viewModel != null)
                    viewModel.RemoveFormFields(_dummyField, isRequired: false, suppressVisibilityConditionCheck: true);

                if (e.Data.GetDataPresent(typeof(DropData)))
                {
                    DragDropHelper.DragAdorner = null;
                    var dropData = e.Data.GetData(typeof(DropData)) as DropData;
                    // The container carried by the palette data replaces the shared
                    // UnityHelper.UnityContainer before any field is built.
                    UnityHelper.UnityContainer = dropData.Container;
                    CreateFields(dropData);
                }
                else
                {
                    DragDropHelper.DragAdorner = null;
                    // Every placeholder row in the target section is removed before the dragged
                    // field is moved, and ToList copies them so the collection can change during
                    // the loop.
                    foreach (var field in _targetSection.FormFields
                        .Where(item => item.Type == ControlType.DragDrop).ToList())
                    {
                        _targetSection.FormFields.Remove(field);
                    }

                    if (UnityHelper.FormField != null)
                    {
                        if (!this.CanDropField())
                        {
                            return;
                        }

                        // A MatterProfile field moves together with its profile row. Any other
                        // field moves on its own.
                        if (UnityHelper.FormField.Type == ControlType.MatterProfile)
                        {
                            this.ReorderClientMatterField();
                        }
                        else
                        {
                            this.ReorderOtherFields();
                        }
                    }
                }

                // Treats the drag as coming from another section when no field in the target
                // section shares the dragged field's CustomProfilingFieldName.
                bool DropToAnotherSection()
                {
                    var section = _targetSection;

                    return section != null && section.FormFields.All(t => t.CustomProfilingFieldName != (UnityHelper.FormField?.CustomProfilingFieldName));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including the rejected-visibility and CanDropField returns
                // and any swallowed exception. The adorner, the cursor override and the dragged
                // field are always cleared, and the event is always marked handled.
                DragDropHelper.DragAdorner = null;
                Mouse.OverrideCursor = null;
                e.Handled = true;
                UnityHelper.FormField = null;
            }
        }


        /// <summary>
        /// Moves UnityHelper.FormField to the slot chosen by DragOver. Within one section it
        /// removes and re-adds the field. Between sections it removes the field from DrggingSection
        /// and adds it to the target. In every case it avoids landing between a profile row and its
        /// matter field.
        /// </summary>
        private void ReorderOtherFields()
        {
            var origIndex = this._targetSection.FormFields.IndexOf(UnityHelper.FormField);
            var isMatterProfileFieldPresent = _targetSection.FormFields.Any(item => item.Type == ControlType.MatterProfile);
            var clientMatterProfileItem = _targetSection.FormFields.Where(item => item.Type == ControlType.ClientMatterProfile)
                                       .FirstOrDefault();
            int clientMatterIndex = this._targetSection.FormFields.IndexOf(clientMatterProfileItem);
            // Two sections are treated as the same one when their Order values match.
            if (UnityHelper.DrggingSection.Order == this._targetSection.Order)
            {
                if (origIndex > this.InsertIndex)
                {
                    // This is the same pair guard as in CreateFields. After the field is removed,
                    // the profile row's index is read again and the field is inserted there, which
                    // is before the pair.
                    if (isMatterProfileFieldPresent && clientMatterIndex + 1 == this.InsertIndex)
                    {
                        var formField = UnityHelper.FormField;
                        _targetSection.RemoveFormFields(formField, isRequired: false, suppressVisibilityConditionCheck: true);
                        clientMatterIndex = _targetSection.FormFields.IndexOf(clientMatterProfileItem);
                        UnityHelper.InsertIndex = clientMatterIndex;
                        _targetSection.AddFormFields(formField, "DragDrop", true);
                        return;
                    }



                    // An upward move keeps the UnityHelper.InsertIndex that DragOver stored,
                    // because removing a field from below the slot does not shift it.
                    _targetSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
                    _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);
                    return;
                }


                // A downward move lowers the slot by one, because removing the field from above it
                // shifts later rows up. For example, a field at 1 dropped at slot 4 is set to go
                // to 3.
                UnityHelper.InsertIndex = this.InsertIndex - 1;
                if (isMatterProfileFieldPresent && clientMatterIndex + 1 == this.InsertIndex)
                {
                    var formField = UnityHelper.FormField;
                    _targetSection.RemoveFormFields(formField, isRequired: false, suppressVisibilityConditionCheck: true);
                    clientMatterIndex = _targetSection.FormFields.IndexOf(clientMatterProfileItem);
                    UnityHelper.InsertIndex = clientMatterIndex;
                    _targetSection.AddFormFields(formField, "DragDrop", true);
                    return;
                }

                _targetSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
                _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);

                return;
            }

            // A cross-section move needs no adjustment, because removing the field from the source
            // section does not shift rows in the target section.
            if (isMatterProfileFieldPresent && clientMatterIndex + 1 == this.InsertIndex)
            {
                var formField = UnityHelper.FormField;
                UnityHelper.DrggingSection.RemoveFormFields(formField, isRequired: false, suppressVisibilityConditionCheck: true);
                clientMatterIndex = _targetSection.FormFields.IndexOf(clientMatterProfileItem);
                UnityHelper.InsertIndex = clientMatterIndex;
                _targetSection.AddFormFields(formField, "DragDrop", true);
                return;
            }

            UnityHelper.DrggingSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
            _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);
        }

        /// <summary>
        /// The MatterProfile field is always moved together with its ClientMatterProfile row. The
        /// profile row is placed first, and the matter field is then inserted at the profile row's
        /// index plus one, so the pair stays contiguous and in that order. Both removals pass
        /// isRequired: false (a move, not a deletion).
        /// </summary>
        private void ReorderClientMatterField()
        {
            if (UnityHelper.DrggingSection.Order == this._targetSection.Order)
            {
                // Upward move: the profile row is re-added first, using the stored slot. The
                // matter field is then removed and put directly after the row.
                if (_targetSection.FormFields.IndexOf(UnityHelper.FormField) > this.InsertIndex)
                {
                    var profileField = _targetSection.FormFields.Where(item => item.Type == ControlType.ClientMatterProfile).FirstOrDefault();
                    _targetSection.RemoveFormFields(profileField, isRequired: false, suppressVisibilityConditionCheck: true);
                    _targetSection.AddFormFields(profileField, string.Empty, true);

                    _targetSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
                    UnityHelper.InsertIndex = _targetSection.FormFields.IndexOf(profileField) + 1;
                    _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);
                    return;
                }

                var clientMatterProfileField = _targetSection.FormFields.Where(item => item.Type == ControlType.ClientMatterProfile).FirstOrDefault();
                _targetSection.RemoveFormFields(clientMatterProfileField, isRequired: false, suppressVisibilityConditionCheck: true);
                // Downward move: the slot is lowered by one because the profile row was removed
                // from above it. For example, with the row at 1 and a drop at 5, the row goes to 4
                // and the matter field goes to 5.
                UnityHelper.InsertIndex = this.InsertIndex - 1;
                _targetSection.AddFormFields(clientMatterProfileField, string.Empty, true);
                _targetSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
                UnityHelper.InsertIndex = _targetSection.FormFields.IndexOf(clientMatterProfileField) + 1;
                _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);
                return;
            }

            // Cross-section move: the profile row is moved from the source section first. The
            // matter field is then set to go one past the drop slot. For example, slot 2 places
            // the row at 2 and the matter field at 3.
            var clientMatterItem = UnityHelper.DrggingSection.FormFields.Where(item => item.Type == ControlType.ClientMatterProfile).FirstOrDefault();
            UnityHelper.DrggingSection.RemoveFormFields(clientMatterItem, isRequired: false, suppressVisibilityConditionCheck: true);
            _targetSection.AddFormFields(clientMatterItem, string.Empty, true);
            UnityHelper.InsertIndex = this.InsertIndex + 1;
            UnityHelper.DrggingSection.RemoveFormFields(UnityHelper.FormField, isRequired: false, suppressVisibilityConditionCheck: true);
            _targetSection.AddFormFields(UnityHelper.FormField, "DragDrop", true);
        }

        /// <summary>
        /// Rejects same-section drops that would not move anything. That covers a section with only
        /// one field, and a slot equal to the field's index or one past it. For example, for a
        /// field at 2, slots 2 and 3 are both refused. A MatterProfile field in a two-field section
        /// is also refused. Drops into another section are always allowed.
        /// </summary>
        private bool CanDropField()
        {
            if (UnityHelper.DrggingSection.Order == this._targetSection.Order)
            {
                var origIndex = this._targetSection.FormFields.IndexOf(UnityHelper.FormField);
                if (_targetSection.FormFields.Count == 1 || ((origIndex + 1 == this.InsertIndex) || (origIndex == this.InsertIndex)))
                {
                    return false;
                }

                if (UnityHelper.FormField.Type == ControlType.MatterProfile && this._targetSection.FormFields.Count == 2)
                {
                    return false;
                }
            }

            return true;
        }


        private void UserControl_DragOver(object sender, DragEventArgs e)
        {
            // Only palette data and reorder data are accepted. Anything else shows no drop effect.
            if (!e.Data.GetDataPresent(typeof(DropData)) &&
                !e.Data.GetDataPresent(typeof(DesignerReorderDropData)))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            var dropData = e.Data.GetData(typeof(DropData)) as DropData;
            // Section drags return without setting Handled, so the event keeps routing to ancestor
            // elements.
            if (dropData != null && dropData.fieldControlTag == "_Section")
            {
                return;
            }

            if (!e.Data.GetDataPresent(typeof(DropData)))
            {
                // During a reorder drag the adorner is created once from UnityHelper.FieldImage
                // and then follows the pointer.
                if (DragDropHelper.DragAdorner == null && UnityHelper.FieldImage != null)
                {
                    DragDropHelper.CreateDragAdorner(UnityHelper.FieldImage);
                }

                if (DragDropHelper.DragAdorner != null)
                {
                    DragDropHelper.DragAdorner.MousePosition = e.GetPosition(DragDropHelper.DragAdorner.AdornedElement);
                }
            }

            VisualTarget = sender as UIElement;
            DropPosition = VisualTarget != null ? e.GetPosition(VisualTarget) : default(Point);

            var itemsControl = FieldsCollection;

            // Starts with a direct hit on an item container. If there is none, it tries the
            // orientation-aware lookup, and then the first item of a bottom-level group.
            _item = itemsControl.GetItemContainerAt(DropPosition);
            var isOverElement = _item != null;

            TargetGroup = itemsControl.FindGroup(DropPosition);
            VisualTargetOrientation = Orientation.Vertical;
            VisualTargetFlowDirection = FlowDirection.LeftToRight;

            if (_item == null)
            {
                _item = itemsControl.GetItemContainerAt(DropPosition, VisualTargetOrientation);
                isOverElement = false;
            }

            if (_item == null && TargetGroup != null && TargetGroup.IsBottomLevel)
            {
                var lastItem = TargetGroup.Items.FirstOrDefault();
                if (lastItem != null)
                {
                    _item = itemsControl.ItemContainerGenerator.ContainerFromItem(lastItem) as UIElement;
                    isOverElement = false;
                }
            }

            if (_item != null)
            {
                _itemParent = ItemsControl.ItemsControlFromItemContainer(_item);
                InsertIndex = _itemParent.ItemContainerGenerator.IndexFromContainer(_item);
                TargetCollection = _itemParent.ItemsSource ?? _itemParent.Items;

                var groupHeader = _item as TreeViewItem;
                if (isOverElement || groupHeader != null)
                {
                    TargetItem = _itemParent.ItemContainerGenerator.ItemFromContainer(_item);
                    VisualTargetItem = _item;
                }

                var itemSize = _item.RenderSize;

                if (VisualTargetOrientation == Orientation.Vertical)
                {
                    var posY = e.GetPosition(_item).Y;
                    double itemSizeDimension = itemSize.Height;
                    // For example, with an item height of 40, a posY of 25 passes the midpoint of
                    // 20, so the slot moves after the item. Values between 10 and 30 also add the
                    // TargetItemCenter flag.
                    if (posY > itemSizeDimension / 2d)
                    {
                        InsertIndex++;
                        InsertPosition = RelativeInsertPosition.AfterTargetItem;
                    }
                    else
                    {
                        InsertPosition = RelativeInsertPosition.BeforeTargetItem;
                    }

                    if (posY > (itemSizeDimension * 0.25) && posY < (itemSizeDimension * 0.75))
                    {
                        // Over the middle of a group header (TreeViewItem), the target becomes the
                        // header's children, and the slot becomes their count so the item is
                        // appended.
                        if (groupHeader != null)
                        {
                            TargetCollection = groupHeader.ItemsSource ?? groupHeader.Items;
                            InsertIndex = TargetCollection?.OfType<object>().Count() ?? 0;
                        }

                        InsertPosition |= RelativeInsertPosition.TargetItemCenter;
                    }
                }
                else
                {
                    // Applies the same half and middle-band rules to X and width. Only
                    // left-to-right flow moves the slot.
                    var posX = e.GetPosition(_item).X;
                    double itemSizeDimension = itemSize.Width;
                    if (VisualTargetFlowDirection == FlowDirection.LeftToRight)
                    {
                        if (posX > itemSizeDimension / 2d)
                        {
                            InsertIndex++;
                            InsertPosition = RelativeInsertPosition.AfterTargetItem;
                        }
                        else
                        {
                            InsertPosition = RelativeInsertPosition.BeforeTargetItem;
                        }
                    }

                    if (posX > (itemSizeDimension * 0.25) && posX < (itemSizeDimension * 0.75))
                    {
                        if (groupHeader != null)
                        {
                            TargetCollection = groupHeader.ItemsSource ?? groupHeader.Items;
                            InsertIndex = TargetCollection?.OfType<object>().Count() ?? 0;
                        }

                        InsertPosition |= RelativeInsertPosition.TargetItemCenter;
                    }
                }
            }
            else
            {
                // The pointer is over no item, so the slot is the end of the list.
                TargetCollection = itemsControl.ItemsSource ?? itemsControl.Items;
                InsertIndex = itemsControl.Items.Count;
            }

            var viewModel = DataContext as ISectionViewModel;
            _targetSection = viewModel;
            // This is the placeholder's current index. It stays 0 when there is no placeholder and
            // becomes -1 if the placeholder is no longer in the list.
            var prevInsertIndex = 0;
            if (_dummyField != null)
            {
                prevInsertIndex = viewModel.FormFields.IndexOf(_dummyField);
            }

            // The placeholder moves only when the slot changed and the pointer is in a gap rather
            // than over an element. UnityHelper.InsertIndex takes the new slot before the old
            // placeholder is removed and this.InsertIndex is lowered by one.
            if (prevInsertIndex != this.InsertIndex && !isOverElement)
            {
                UnityHelper.InsertIndex = this.InsertIndex;

                if (_dummyField != null)
                {
                    viewModel.RemoveFormFields(_dummyField, isRequired: false, suppressVisibilityConditionCheck: true);
                    this.InsertIndex -= 1;
                    _dummyField = null;
                }

                // A placeholder is shown only in a section that already has fields. It is a new
                // DragDrop row each time.
                if (viewModel.FormFields.Count > 0 && _dummyField == null)
                {
                    this._dummyField = new DragDropEffectViewModel<string>(null) { Visible = true, Type = ControlType.DragDrop };
                    viewModel.AddFormFields(_dummyField, string.Empty, false);
                }
            }
            else
            {
                // Otherwise the shared slot follows the visible placeholder, so the drop lands
                // where it is shown. When there is no placeholder, or it is no longer in the list,
                // the computed slot is used.
                if (_dummyField != null && prevInsertIndex != -1)
                {
                    UnityHelper.InsertIndex = prevInsertIndex;
                }
                else
                {
                    UnityHelper.InsertIndex = this.InsertIndex;
                }
            }
        }

        private void UserControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var mousePos = e.GetPosition(null);
            var diff = _startPosition - mousePos;

            // A drag starts only while the left button is held, after the pointer passes the
            // system drag distance on either axis, and only when UnityHelper.FormField has been
            // set.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    if (UnityHelper.FormField != null)
                    {
                        // The drag is queued on the dispatcher, so DoDragDrop runs after this
                        // mouse event returns.
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                            new Action(DoDragDrop));
                    }
                }
            }
        }

        /// <summary>
        /// DragDrop.DoDragDrop blocks until the drag finishes. After that the adorner is cleared,
        /// OnDragDropComplete is published with a DeleteDummyFieldEvent, and the shared drag state
        /// is reset. Any exception, including a failed resolve, is swallowed.
        /// </summary>
        private void DoDragDrop()
        {
            try
            {
                var eventAggregator = UnityHelper.UnityContainer.Resolve<IEventAggregator>();

                DragDrop.DoDragDrop(this, new DesignerReorderDropData(), DragDropEffects.All);
                DragDropHelper.DragAdorner = null;
                eventAggregator.GetEvent<OnDragDropComplete>().Publish(new DeleteDummyFieldEvent());
                UnityHelper.FormField = null;
                UnityHelper.FieldImage = null;
            }
            catch (Exception)
            {
            }
        }

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded against the same reference as PreviewMouseMove, so the distance check
            // compares like with like.
            _startPosition = e.GetPosition(null);
        }

        #endregion
    }
}
