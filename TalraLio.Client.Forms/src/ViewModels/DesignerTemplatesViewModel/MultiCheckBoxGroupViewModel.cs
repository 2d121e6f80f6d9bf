/*
 * Backs a designer checkbox-group field: it loads the field's label, required flag and options,
 * can append the field's other option, and flags options whose LabelText repeats. Options are
 * FieldOption objects whose IsCheckBoxChecked setter publishes as soon as it is set. Label and
 * required changes made after the first value publish UpdateFieldsEvent with the field Id.
 * OptionDataErrorInfoEvent, raised when an option's text changes, reruns the duplicate check,
 * which does nothing until SetValues or SetOtherOptionValue has set SelectedItem.
 */
using TalraLio.Client.API;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class MultiCheckBoxGroupViewModel : BindableBase, IMultiCheckBoxGroupViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnityContainer _unityContainer;
        private readonly ISession _currentSession;
        private ObservableCollection<FieldOption> _fieldOption;
        private FieldOption _selectedItem;
        private bool? _isMandatory;
        private string _labelValue;

        public MultiCheckBoxGroupViewModel(IUnityContainer unityContainer,
            IEventAggregator eventAggregator, ISession session
            )
        {
            _unityContainer = unityContainer;
            _eventAggregator = eventAggregator;
            _currentSession = session;
            _fieldOption = new ObservableCollection<FieldOption>();
            // No CollectionChanged handler is attached here, so duplicates are rechecked by this
            // event and by the explicit calls in the load methods.
            _eventAggregator.GetEvent<OptionDataErrorInfoEvent>().Subscribe(LabelValueValidation);
        }

        public ObservableCollection<FieldOption> Options
        {
            get { return _fieldOption; }
            set
            {
                _fieldOption = value;
                OnPropertyChanged(() => Options);
            }
        }

        public Guid Id { get; set; }

        public bool? IsMandatory
        {
            get { return _isMandatory; }
            set
            {
                // Silent while the flag is still null; a later differing value is published as a
                // MandatoryCheck update carrying the new bool.
                if (_isMandatory.HasValue && _isMandatory != value)
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Properties.Resources.MandatoryCheck, value.Value, Id));
                }
                else
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                }
            }
        }

        public string LabelText
        {
            get { return _labelValue; }
            set
            {
                // Publishes under the literal Label key only when an already set label changes;
                // the first assignment only notifies.
                if (_labelValue != null && _labelValue != value)
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Label", value, Id));
                }
                else
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                }
            }
        }

        public FieldOption SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        public void SetValues(IFormField field)
        {
            Id = field.Id;
            LabelText = field.FieldName;
            IsMandatory = field.IsRequired;

            // Existing options are dropped so a reload replaces the list instead of appending to
            // it.
            if (Options != null && Options.Count > 0)
            {
                Options.Clear();
            }
            foreach (var option in ((MultipleChoiceFieldDesignerViewModel)field).Items)
            {
                // Id comes first in the initializer, so the MultiCheckboxGroup update that
                // IsCheckBoxChecked publishes during loading already carries this option's Id.
                FieldOption fieldOption = new FieldOption(_eventAggregator)
                {
                    Id = option.Id,
                    LabelText = option.DisplayName,
                    IsOtherOptionEnabled = option.IsOtherOptionEnabled,
                    IsCheckBoxChecked = option.IsSelected
                };
                Options.Add(fieldOption);
            }
            if (Options.Count > 0)
            {
                // Selecting the first option makes SelectedItem non-null, so the duplicate check
                // below runs.
                SelectedItem = Options[0];
            }

            CheckForDuplicateOptions();
        }

        /// <summary>
        /// Adds the field's "other" option to the options collection and re-checks the options for duplicates.
        /// </summary>
        /// <param name="field"></param>
        public void SetOtherOptionValue(IFormField field)
        {
            // Unlike SetValues this keeps the current options and appends to them.
            Id = field.Id;
            LabelText = field.FieldName;
            IsMandatory = field.IsRequired;
            foreach (var option in ((MultipleChoiceFieldDesignerViewModel)field).Items)
            {
                // The break adds at most the first item with IsOtherOptionEnabled; if none has it,
                // nothing is added and the selection stays as it was.
                if (option.IsOtherOptionEnabled)
                {
                    FieldOption fieldOption = new FieldOption(_eventAggregator)
                    {
                        Id = option.Id,
                        LabelText = option.DisplayName,
                        IsCheckBoxChecked = false,
                        IsOtherOptionEnabled = option.IsOtherOptionEnabled
                    };
                    Options.Add(fieldOption);
                    // The appended option becomes the selection, which also lets the duplicate
                    // check below run.
                    SelectedItem = fieldOption;
                    break;
                }
            }
            CheckForDuplicateOptions();
        }



        /// <summary>
        /// Re-checks the options for duplicate labels.
        /// </summary>
        private void LabelValueValidation(OptionDataErrorInfoEventArgs obj)
        {
            CheckForDuplicateOptions();
        }

        //Private method to reset the error flag on every option.
        private void ResetAllOptionErrorFlags()
        {
            Options.ToList().ForEach(x => x.IsError = false);
        }

        //private method which flags options that share the same label.
        private void CheckForDuplicateOptions()
        {
            if (null == SelectedItem)
                return;
            // Every flag is cleared first so options that are no longer duplicated lose their
            // error.
            ResetAllOptionErrorFlags();
            if (null != Options && Options.Count > 1)
            {
                for (int i = 0; i < Options.Count; i++)
                {
                    for (int j = i + 1; j < Options.Count; j++)
                    {
                        // Each pair is compared once with case-sensitive string equality and both
                        // are flagged; labels [Yes, No, Yes, Yes] flag options 0, 2 and 3 and
                        // leave 1 clear.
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
}
