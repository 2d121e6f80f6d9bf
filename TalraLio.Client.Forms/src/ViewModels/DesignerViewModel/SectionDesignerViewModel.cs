/*
 * Models one section of the form designer: it holds the section's ordered field list and
 * coordinates adding and removing fields with the rest of the designer through the event
 * aggregator. AddFormFields first rejects single-instance duplicates, then fields whose profiling
 * attribute already appears on the form. Both checks scan every section through
 * FormDesignerViewModel. The insert position comes from the static UnityHelper.InsertIndex, and
 * MouseDown writes UnityHelper's dragging state, so that static state is shared with the drag-drop
 * code. The name and visibility-condition setters publish UpdateFieldsEvent so that subscribers
 * can refresh.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Presentation;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using TalraLio.Client.Forms.Constants;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Events;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public partial class SectionDesignerViewModel : BindableBase, ISectionViewModel
    {
        private readonly IInteractionRequestService _interactionRequestService;
        /// <summary>
        /// Created lazily by NotificationRequest.
        /// </summary>
        private InteractionRequest<INotification> _notificationRequest;

        private string _name;
        private string _visibilityConditionField;
        private string[] _visibilityConditionFieldValues;
        private ObservableCollection<IFormField> _formFields;
        private bool _isReadOnly;
        private bool _isConditionalSection;
        private int _order;

        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Backs EmphasizedSection.
        /// </summary>
        private bool _isEmpahasisSection;
        private ICommand _selectionBtnDisableCommand;
        private ICommand _selectionBtnEnableCommand;
        private ICommand _mouseDownCommand;
        private bool _fieldHoverTriggerData;

        private bool _isHoverSuppress;

        /// <summary>
        /// FormFields starts empty so that fields can be inserted right away. FormDesignerViewModel
        /// is not set here and must be assigned before any duplicate check reaches its form scan.
        /// </summary>
        public SectionDesignerViewModel(IEventAggregator eventaggreagator,
            IInteractionRequestService interactionRequestService)
        {
            FormFields = new ObservableCollection<IFormField>();
            _eventAggregator = eventaggreagator;
            _interactionRequestService = interactionRequestService;
        }

        /// <summary>
        /// The owning designer. Its SectionViewModels is read by the duplicate checks, so it must
        /// be set before fields are added.
        /// </summary>
        public IFormDesignerViewModel FormDesignerViewModel { get; set; }

        public Guid Id { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                // Setting the same value again takes the else branch, which still raises
                // PropertyChanged but publishes nothing.
                if (_name != null && _name != value) //avoiding firing unnecessary event when this prop is updateded first time
                {
                    _name = value;
                    OnPropertyChanged(() => Name);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.SectionLabel, value, Id, ReorderOption.None));
                }
                else
                {
                    _name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }

        public string VisibilityConditionField
        {
            get { return _visibilityConditionField; }
            set
            {
                // The field name and its values both publish under the same
                // Resources.VisibilityCondition key.
                if (_visibilityConditionField != value)
                {
                    _visibilityConditionField = value;
                    OnPropertyChanged(() => VisibilityConditionField);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.VisibilityCondition, value, Id, ReorderOption.None));
                }
            }
        }

        public string[] VisibilityConditionFieldValues
        {
            get { return _visibilityConditionFieldValues; }
            set
            {
                // This is a reference comparison. A new array with the same contents still counts
                // as a change and publishes.
                if (_visibilityConditionFieldValues != value)
                {
                    _visibilityConditionFieldValues = value;
                    OnPropertyChanged(() => VisibilityConditionFieldValues);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.VisibilityCondition,
                        value, Id, ReorderOption.None));
                }
            }
        }

        public bool IsConditionalSection
        {
            get { return _isConditionalSection; }
            set
            {
                _isConditionalSection = value;
                OnPropertyChanged(() => IsConditionalSection);
            }
        }


        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(() => IsReadOnly);
            }
        }

        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged(() => Order);
            }
        }

        /// <summary>
        /// Has no change notification. It is set by MouseDown and the selection commands.
        /// </summary>
        public bool IsSelected { get; set; }

        public ObservableCollection<IFormField> FormFields
        {
            get { return _formFields; }
            set
            {
                _formFields = value;
                OnPropertyChanged(() => FormFields);
            }
        }

        /// <summary>
        /// Returns false only when a duplicate check fails, and in that case a warning has already
        /// been published. A null field or an unrecognised action adds nothing but still returns
        /// true.
        /// </summary>
        public bool AddFormFields(IFormField field, string action, bool isReordering = false)
        {
            if (field != null)
            {
                if (HasExistingInstanceOfControl(field))
                {
                    return false;
                }

                // Reordering skips only the attribute check. The single-instance check above still
                // runs.
                if (!isReordering && DoesControlFieldAlreadyExistOnForm(field))
                {
                    return false;
                }

                if (action == "DragDrop" || action == System.String.Empty)
                {
                    // Clamps the index so that Insert cannot go out of range. For example, an
                    // InsertIndex of 7 with 5 fields becomes 5, which appends.
                    if (UnityHelper.InsertIndex > FormFields.Count)
                    {
                        UnityHelper.InsertIndex = FormFields.Count;
                    }
                    FormFields.Insert(UnityHelper.InsertIndex, field);
                    // An empty action inserts silently, and nested sections never raise the
                    // collection events.
                    if (field.Type != ControlType.Section && action != String.Empty)
                    {
                        _eventAggregator.GetEvent<OnCollectionChange>().Publish(new CollectionChangedEvent());
                        _eventAggregator.GetEvent<FieldSectionEvent>()
                            .Publish(new FieldSectionEventArgs(field, FieldAction.Added));
                    }
                    // Only a drag-drop also publishes the section and the new field to listeners.
                    if (action == "DragDrop")
                    {
                        _eventAggregator.GetEvent<SectionListEvent>()
                            .Publish(new SectionListEventArg(this));
                        _eventAggregator.GetEvent<FormFieldEvent>()
                            .Publish(new FormFieldEventArgs(field));
                    }
                }
                else if (action == "FieldSettings")
                {
                    // "FieldSettings" ignores InsertIndex, always appends, and always notifies.
                    FormFields.Add(field);
                    _eventAggregator.GetEvent<OnCollectionChange>().Publish(new CollectionChangedEvent());
                    _eventAggregator.GetEvent<FieldSectionEvent>()
                        .Publish(new FieldSectionEventArgs(field, FieldAction.Added));
                }
            }
            return true;
        }

        public bool DoesControlFieldAlreadyExistOnForm(IFormField field)
        {
            // Collects the attribute names in use: the profiling name of every visible field in
            // any section, plus the name of every field inside every placed custom control,
            // whatever its visibility. Union removes repeats.
            var fieldsAlreadyExist = FormDesignerViewModel.SectionViewModels
                .SelectMany(x => x.FormFields)
                .Where(x => x.Visible)
                .Select(x => x.CustomProfilingFieldName)
                .Union(FormDesignerViewModel.SectionViewModels.SelectMany(x => x.FormFields).OfType<CustomControlDesignerViewModel>()
            .SelectMany(x => x.CustomControlViewModel.Fields).Select(x => x.Name)).ToList();

            // The first visible Matter search field on the form reserves the parent and child
            // attribute names below.
            var alreadyAddedParentChildNodes = FormDesignerViewModel.SectionViewModels
                .SelectMany(x => x.FormFields)
                .OfType<SearchProfilingFieldDesignerViewModel>()
                .Where(x => x.Visible && x.Type == ControlType.Matter)
                .FirstOrDefault();

            if (alreadyAddedParentChildNodes != null)
            {
                fieldsAlreadyExist.Add("profiling_parentname");

                // The child name is reserved only when exactly two item fields are visible. With
                // one visible item field, only the parent name is taken.
                if (alreadyAddedParentChildNodes.ItemFields.Count(x => x.Visible) == 2)
                {
                    fieldsAlreadyExist.Add("profiling_childname");
                }
            }

            List<string> attributesBeingAdded;
            if (field is CustomControlDesignerViewModel)
            {
                // For a custom control, a conflict is any of its inner field names that is already
                // in use.
                attributesBeingAdded = fieldsAlreadyExist.Intersect(((CustomControlDesignerViewModel)field).CustomControlViewModel.Fields.Select(x => x.Name)).ToList();
            }
            else
            {
                attributesBeingAdded = new List<string>();

                // Ids of every field on the form, visible or not. This query is evaluated lazily,
                // at the Contains call.
                var visibleFieldControlsExistingInForm = FormDesignerViewModel.SectionViewModels.SelectMany(x => x.FormFields).Select(x => x.Id);

                SearchProfilingFieldDesignerViewModel searchProfilingField;
                if ((searchProfilingField = field as SearchProfilingFieldDesignerViewModel) != null
                    && (searchProfilingField.Type == ControlType.Matter || searchProfilingField.Type == ControlType.Search))
                {
                    // The parent name conflicts only when this field is not itself already on the
                    // form, so the field that reserved the name is not flagged against itself.
                    if (fieldsAlreadyExist.Contains("profiling_parentname") && !visibleFieldControlsExistingInForm.Contains(searchProfilingField.Id))
                    {
                        attributesBeingAdded.Add("profiling_parentname");
                    }
                    if (fieldsAlreadyExist.Contains("profiling_childname") &&
                    searchProfilingField.ItemFields.Any(x => x.FieldName == "Matter"))
                    {
                        attributesBeingAdded.Add("profiling_childname");
                    }
                }
                else
                {
                    // A null match is read as no conflict, so a null profiling name never blocks
                    // an add.
                    var match = fieldsAlreadyExist.FirstOrDefault(x => x == field.CustomProfilingFieldName);
                    if (match != null)
                    {
                        attributesBeingAdded.Add(match);
                    }
                }
            }

            // Any conflict publishes a warning and returns true, which makes AddFormFields reject
            // the field.
            if (attributesBeingAdded.Any())
            {
                ShowErrorMessageEventArgs notification = new ShowErrorMessageEventArgs
                {
                    Title = Resources.AppNowDesigner,
                    Caption = Resources.DuplicateCustomAttributeTitle,
                    Content = Resources.DuplicateCustomAttributeContent,
                    ShowDoNotShowAgainCheckBox = false,
                    MessageType = MessageType.Warning
                };

                RaiseConfirmation(notification);

                return true;
            }

            return false;
        }

        public bool HasExistingInstanceOfControl(IFormField field)
        {
            bool isDuplicate = false;

            var fieldDesigner = field as IFormFieldDesigner;
            // Only single-instance designers and Search fields are checked. Every other field
            // returns false immediately.
            if (fieldDesigner == null || !fieldDesigner.AllowSingleInstanceOnly)
            {
                if (field.Type != ControlType.Search) return false;
            }

            if (field.Type == ControlType.CustomControl)
            {
                // Custom controls are compared by CustomControlViewModel.Id, so a different custom
                // control can still be added.
                isDuplicate = FormDesignerViewModel.SectionViewModels.SelectMany(x => x.FormFields)
                    .OfType<CustomControlDesignerViewModel>()
                    .Any(x => x.CustomControlViewModel.Id == ((CustomControlDesignerViewModel)field).CustomControlViewModel.Id);
            }
            else if (field.Type == ControlType.Search)
            {
                // Any existing Search field anywhere blocks another, even one that is hidden,
                // regardless of AllowSingleInstanceOnly.
                isDuplicate = FormDesignerViewModel.SectionViewModels.SelectMany(x => x.FormFields).Any(x => x.Type == field.Type);
            }
            else
            {
                // fieldDesigner is non-null here. A non-Search, non-custom type reaches this
                // branch only after passing the single-instance test, so this is effectively a
                // same-type match.
                isDuplicate = FormDesignerViewModel.SectionViewModels.SelectMany(x => x.FormFields).Any(x => x.Type == field.Type && fieldDesigner.AllowSingleInstanceOnly);
            }

            if (isDuplicate == true)
            {
                ShowErrorMessageEventArgs notification = new ShowErrorMessageEventArgs
                {
                    Title = Resources.AppNowDesigner,
                    Caption = Resources.DuplicateControlTitle,
                    Content = Resources.DuplicateControlContent,
                    ShowDoNotShowAgainCheckBox = false,
                    MessageType = MessageType.Warning
                };

                RaiseConfirmation(notification);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The view can bind to this request. Warnings in this class go through
        /// ShowErrorMessageEvent instead.
        /// </summary>
        public IInteractionRequest NotificationRequest =>
            _notificationRequest ??
            (_notificationRequest = new InteractionRequest<INotification>());

        /// <summary>
        /// Publishes the warning and gets no answer back to the caller.
        /// </summary>
        private void RaiseConfirmation(ShowErrorMessageEventArgs notification)
        {
            _eventAggregator.GetEvent<ShowErrorMessageEvent>().Publish(notification);
        }

        public IFormField AddCustomControl(Guid customControlId, CustomControlViewModel viewModel)
        {
            // Only builds the field; the caller still has to add it with AddFormFields. Setting
            // AllowSingleInstanceOnly to true makes HasExistingInstanceOfControl compare it by
            // CustomControlViewModel.Id.
            return new CustomControlDesignerViewModel(null, _eventAggregator, new BitmapImageWrapper())
            {
                Type = ControlType.CustomControl,
                FieldName = customControlId.ToString(),
                CustomControlViewModel = viewModel,
                AllowSingleInstanceOnly = true
            };
        }

        /// <summary>
        /// Returns false only when a subscriber vetoes the removal. If isRequired is false, the
        /// field is removed without any notifications. Removing a field that is not in the list
        /// still returns true.
        /// </summary>
        public bool RemoveFormFields(IFormField field, bool isRequired = true, bool suppressVisibilityConditionCheck = false)
        {
            var canRemove = true;

            if (!suppressVisibilityConditionCheck && VisibilityCondition.SupportedVisibilityConditionControlTypes.Contains(field.Type))
            {
                // canRemove is read right after Publish, so only a callback that runs before
                // Publish returns can block the removal.
                _eventAggregator.GetEvent<VisibilityConditionAffectedEvent>()
                    .Publish(new VisibilityConditionAffectedEventArgs(VisibilityConditionAffectedEventSource.FieldRemoval, new[] { field },
                    (changeAccepted) =>
                    {
                        canRemove = changeAccepted;
                    }));
            }

            if (canRemove)
            {
                FormFields.Remove(field);
                if (isRequired)
                {
                    _eventAggregator.GetEvent<OnCollectionChange>().Publish(new CollectionChangedEvent());
                    _eventAggregator.GetEvent<FieldSectionEvent>()
                        .Publish(new FieldSectionEventArgs(field, FieldAction.Removed));
                }
                return true;
            }

            return false;
        }


        public ICommand MouseDownCommand
        {
            get { return _mouseDownCommand ?? (_mouseDownCommand = new DelegateCommand(MouseDown)); }
        }

        private void MouseDown()
        {
            // Marks this section as the one being dragged and clears any dragged field before
            // notifying the section list.
            IsSelected = true;
            UnityHelper.FormField = null;
            UnityHelper.DrggingSection = this;
            _eventAggregator.GetEvent<SectionListEvent>()
                .Publish(new SectionListEventArg(this));

            _eventAggregator.GetEvent<SectionEnableButtonEvent>()
                .Publish(new SectionEnableButtonEventargs());

        }

        public bool EmphasizedSection
        {
            get { return _isEmpahasisSection; }
            set
            {
                _isEmpahasisSection = value;
                OnPropertyChanged(() => EmphasizedSection);
            }
        }

        public bool FieldHoverTriggerData
        {
            get { return _fieldHoverTriggerData; }
            set
            {
                _fieldHoverTriggerData = value;
                OnPropertyChanged(() => FieldHoverTriggerData);
            }
        }
        public bool IsHoverSuppress
        {
            get { return _isHoverSuppress; }
            set
            {
                _isHoverSuppress = value;
                OnPropertyChanged(() => IsHoverSuppress);
            }
        }
        public ICommand SelectionBtnDisableCommand
        {
            // Like the other commands, it is created on first access and then reused.
            get { return _selectionBtnDisableCommand ?? (_selectionBtnDisableCommand = new DelegateCommand(SelectionBtnDisable)); }
        }

        public ICommand SelectionBtnEnableCommand
        {
            get { return _selectionBtnEnableCommand ?? (_selectionBtnEnableCommand = new DelegateCommand(SelectionBtnEnable)); }
        }

        private void SelectionBtnEnable()
        {
            // Clears the selection and publishes the enable event. SelectionBtnDisable does the
            // reverse.
            IsSelected = false;
            _eventAggregator.GetEvent<SectionEnableButtonEvent>()
                .Publish(new SectionEnableButtonEventargs());
        }
        private void SelectionBtnDisable()
        {
            IsSelected = true;
            _eventAggregator.GetEvent<SectionDisableButtonEvent>()
                .Publish(new SectionDisableButtonEventargs());
        }
        public bool IsFieldExist(string fieldTag)
        {
            // Checks only this section's fields, by the tag that FieldMapper produces.
            return FormFields.Any(x => FieldMapper.GetFieldTag(x) == fieldTag);
        }

        public void PrepareForDeletion()
        {
            // Walks backwards so that each removal does not shift the fields still to be visited.
            // The visibility check is suppressed so that nothing can veto the removal, and a
            // removal event is still published for each field.
            for (var i = FormFields.Count - 1; i >= 0; i--)
            {
                RemoveFormFields(FormFields[i], isRequired: true, suppressVisibilityConditionCheck: true);
            }
        }
    }
}
