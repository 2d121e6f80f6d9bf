/*
 * Backs a radio-button group in the form designer: SetValues and SetOtherOptionValue load a
 * multiple-choice field into the Options collection, and edits to the group's label or mandatory
 * flag are published as UpdateFieldsEvent messages keyed by Id. The _isLoaded flag is raised while
 * loading, so the collection handler can tell a load from a user edit. Each collection change and
 * each OptionDataErrorInfoEvent reruns the duplicate-label check, which sets option error flags.
 * When no option is checked after a removal, or after an add outside a load, the first option
 * becomes selected and checked.
 */
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using TalraLio.Client.Models;
using System.Linq;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class RadioButtonGroupViewModel : BindableBase, IRadioButtonGroupViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnityContainer _unityContainer;
        private readonly ISession _currentSession;
        /// <summary>
        /// Backing store for Options; it is created in the constructor so the CollectionChanged
        /// subscription there has a collection to attach to.
        /// </summary>
        private ObservableCollection<FieldOption> _fieldOption;

        public RadioButtonGroupViewModel(IUnityContainer unityContainer, IEventAggregator eventAggregator, ISession session)
        {
            _unityContainer = unityContainer;
            _eventAggregator = eventAggregator;
            _currentSession = session;
            _fieldOption = new ObservableCollection<FieldOption>();


            // Any option error event, whatever its arguments, triggers a full recheck of duplicate
            // labels across the group.
            _eventAggregator.GetEvent<OptionDataErrorInfoEvent>().Subscribe(LabelValueValidation);
            Options.CollectionChanged += Options_CollectionChanged;
        }

        /// <summary>
        /// Duplicates are checked on every change, but the default selection runs only on Remove,
        /// or on Add outside a load, so during a load each added option keeps the IsChecked value
        /// SetValues gave it.
        /// </summary>
        private void Options_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CheckForDuplicateOptions();
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                SetDefaultSelection();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add && !_isLoaded)
            {
                SetDefaultSelection();
            }
        }

        private void SetDefaultSelection()
        {
            if (Options != null)
            {
                // Acts only when at least one option exists and none is checked; e.g. removing the
                // checked option from three leaves two unchecked ones, and the first of them
                // becomes SelectedItem and is checked. IsChecked.Value needs every option's
                // IsChecked to hold a value.
                if (Options.All(x => !x.IsChecked.Value) && Options.Count > 0)
                {
                    SelectedItem = Options[0];
                    SelectedItem.IsChecked = true;
                }
            }
        }

        public ObservableCollection<FieldOption> Options
        {
            get => _fieldOption;
            set
            {
                _fieldOption = value;
                OnPropertyChanged(() => Options);
            }
        }
        private FieldOption _selectedItem;
        public FieldOption SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        private bool? _isMandatory;

        public bool? IsMandatory
        {
            get => _isMandatory;
            set
            {
                // Publishes only when a previous value exists and the new one differs, so the
                // first assignment is silent and only notifies bindings; later changes go out
                // under the MandatoryCheck key with Id.
                if (_isMandatory.HasValue && _isMandatory != value)
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.MandatoryCheck, value.Value, Id, ReorderOption.None));
                }
                else
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                }
            }
        }

        private string _labelValue;

        public string LabelText
        {
            get => _labelValue;
            set
            {
                // A null previous label marks the first assignment, which only notifies bindings;
                // a later, different label is published under the "Label" key. Assigning the same
                // label again notifies without publishing.
                if (_labelValue != null && _labelValue != value)
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Label", value, Id, ReorderOption.None));
                }
                else
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                }
            }
        }

        public string CustomProfilingFieldName { get; set; }


        /// <summary>
        /// True only while SetValues or SetOtherOptionValue runs; read by the collection handler.
        /// </summary>
        private bool _isLoaded;
        public Guid Id { get; set; }

        /// <summary>
        /// The field must be a MultipleChoiceFieldDesignerViewModel, or the cast throws after Id,
        /// label and mandatory flag are already set. Existing options are cleared, which raises
        /// Reset and hits neither default-selection branch; then one option is added per item,
        /// checked only if it is the field's selected item.
        /// </summary>
        public void SetValues(IFormField field)
        {
            _isLoaded = true;
            Id = field.Id;
            LabelText = field.FieldName;
            IsMandatory = field.IsRequired;

            if (Options != null && Options.Count > 0)
            {
                Options.Clear();
            }

            MultipleChoiceFieldDesignerViewModel multipleChoiceField = (MultipleChoiceFieldDesignerViewModel)field;
            CustomProfilingFieldName = field.CustomProfilingFieldName;

            foreach (FormFieldOption formFieldOption in multipleChoiceField.Items)
            {
                FieldOption fieldOption = new FieldOption(_eventAggregator)
                {
                    Id = formFieldOption.Id,
                    LabelText = formFieldOption.DisplayName,
                    IsOtherOptionEnabled = formFieldOption.IsOtherOptionEnabled,
                    IsChecked = multipleChoiceField.SelectedItem != null && multipleChoiceField.SelectedItem == formFieldOption ? true : false,
                };
                Options.Add(fieldOption);
            }

            // SelectedItem becomes the first option whichever one is checked; its loaded IsChecked
            // is left unchanged.
            if (Options.Count > 0)
            {
                SelectedItem = Options[0];
            }

            // On a first load SelectedItem is still null during the adds, so the per-add duplicate
            // checks return early; this final call covers the whole loaded list.
            _isLoaded = false;
            CheckForDuplicateOptions();
        }
        /// <summary>
        /// Adds only the first item flagged IsOtherOptionEnabled, after unchecking every existing
        /// option, and makes it the checked SelectedItem. Options are not cleared, so options from
        /// an earlier load stay; if no item is flagged, Options is left untouched.
        /// </summary>
        public void SetOtherOptionValue(IFormField field)
        {
            _isLoaded = true;
            Id = field.Id;
            LabelText = field.FieldName;
            IsMandatory = field.IsRequired;

            MultipleChoiceFieldDesignerViewModel multipleChoiceField = (MultipleChoiceFieldDesignerViewModel)field;
            CustomProfilingFieldName = field.CustomProfilingFieldName;

            foreach (FormFieldOption formFieldOption in multipleChoiceField.Items)
            {
                if (formFieldOption.IsOtherOptionEnabled == true)
                {
                    // Each existing option is unchecked so the added option ends up as the only
                    // checked one.
                    Options.ToList().ForEach(x =>
                    {
                        x.IsChecked = false;
                    });
                    FieldOption fieldOption = new FieldOption(_eventAggregator)
                    {
                        Id = formFieldOption.Id,
                        LabelText = formFieldOption.DisplayName,
                        IsChecked = true,
                        IsOtherOptionEnabled = formFieldOption.IsOtherOptionEnabled,
                    };
                    Options.Add(fieldOption);

                    SelectedItem = fieldOption;
                    break;
                }
            }
            _isLoaded = false;
            CheckForDuplicateOptions();
        }

        private void LabelValueValidation(OptionDataErrorInfoEventArgs obj)
        {
            CheckForDuplicateOptions();
        }

        private void ResetAllOptionErrorFlags()
        {
            Options.ToList().ForEach(x => x.IsError = false);
        }

        /// <summary>
        /// Without a SelectedItem the flags are left as they are. Otherwise all flags are reset,
        /// then each pair is compared once by exact, case-sensitive label, and both members of a
        /// matching pair get IsError; e.g. labels A, B, A mark options 0 and 2, and a single option
        /// ends with no error.
        /// </summary>
        private void CheckForDuplicateOptions()
        {
            if (SelectedItem == null)
            {
                return;
            }
            ResetAllOptionErrorFlags();

            if (Options == null || Options.Count <= 1)
            {
                return;
            }

            for (int i = 0; i < Options.Count; i++)
            {
                for (int j = i + 1; j < Options.Count; j++)
                {
                    if (Options[j].LabelText == Options[i].LabelText)
                    {
                        Options[j].IsError = true;
                        Options[i].IsError = true;
                    }
                }
            }
        }
    }
}
