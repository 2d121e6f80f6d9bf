/*
 * Backs a designer combo-box field: it loads a field's label, required flag and options into
 * bindable properties, keeps one option marked as the default, and flags options whose
 * DefaultValue text repeats. SetValues fills Options while _isLoaded is true, so the
 * CollectionChanged handler does not pick a default during loading. Label or required changes made
 * after the first value publish UpdateFieldsEvent with the field Id. Each OptionDataErrorInfoEvent
 * from the same aggregator, such as one raised when an option's text changes, reruns the duplicate
 * check.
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
    /// <summary>
    /// view model class for Comb-o-box profiling field.
    /// </summary>
    public class ComboBoxProfilingFieldViewModel : BindableBase, IComboBoxProfilingFieldViewModel
    {
        
        private ObservableCollection<FieldOption> _fieldOption;
        private FieldOption _selectedItem;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnityContainer _unityContainer;
        private readonly ISession _currentSession;
        private string _labelValue;
        private bool? _isMandatory;
        /// <summary>
        /// True only while SetValues is adding options; it stops Add notifications from forcing the
        /// first option to be the default.
        /// </summary>
        private bool _isLoaded;

        public ComboBoxProfilingFieldViewModel(IUnityContainer unityContainer,
            IEventAggregator eventAggregator, ISession session
            )
        {

            _unityContainer = unityContainer;
            _eventAggregator = eventAggregator;
            _currentSession = session;
            _fieldOption = new ObservableCollection<FieldOption>();
            // An option whose DefaultValue or LabelText changes publishes this event, so edits
            // inside a FieldOption make this view model flag duplicates again.
            _eventAggregator.GetEvent<OptionDataErrorInfoEvent>().Subscribe(LabelValueValidation);

            Options.CollectionChanged += Options_CollectionChanged;
        }

        private void Options_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Runs on every change kind, including the Reset raised by Clear, so error flags
            // follow each add, removal or reset.
            CheckForDuplicateOptions();
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                //this is for combo box that the selected item would become another item, checkbox checked should be changed as well.
                SetDefaultSelection();
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (!_isLoaded)
                {
                    // Options added outside SetValues get a default when none is checked yet, so
                    // an option added to an empty list becomes the default.
                    SetDefaultSelection();
                }
            }
        }

        private void SetDefaultSelection()
        {
            if (Options != null)
            {
                // All is true on an empty list, hence the Count test; for [A unchecked, B
                // unchecked] A is selected and checked, while [A unchecked, B checked] is left
                // alone.
                if (Options.All(x => !x.DropDownIsChecked.Value) && Options.Count > 0)
                {
                    SelectedItem = Options[0];
                    // The flag goes from false to true, so the FieldOption setter publishes a
                    // DropDownDefault update for this option.
                    SelectedItem.DropDownIsChecked = true;
                }
            }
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

        public FieldOption SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                
                _selectedItem = value;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        public string LabelText
        {
            get { return _labelValue; }
            set
            {
                // While the label is still null, or the text is unchanged, the setter only raises
                // the change notification; a later different label is also published as a Label
                // update keyed by Id.
                if (_labelValue != null && _labelValue != value)
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Properties.Resources.Label, value, Id));
                }
                else
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                }
            }
        }

        public bool? IsMandatory
        {
            get { return _isMandatory; }
            set
            {
                // Silent while the flag is still null; once it holds a value, a differing value is
                // published as a MandatoryCheck update.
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

        public Guid Id { get; set; }

        public void SetValues(IFormField field)
        {
            _isLoaded = true;
            // Id is assigned before the other setters so any update they publish carries this
            // field's Id.
            Id = field.Id;
            LabelText = field.FieldName;
            IsMandatory = field.IsRequired;
            if (Options != null && Options.Count > 0)
            {
                // Clear raises a Reset notification, which in the handler only reruns the
                // duplicate check.
                Options.Clear();
            }
            // The cast throws InvalidCastException unless the field is a
            // MultipleChoiceFieldDesignerViewModel, which supplies Items and SelectedItem.
            var iFormField = (MultipleChoiceFieldDesignerViewModel) field;

            foreach (var option in iFormField.Items)
            {
                // The initializer runs before Add, so the CollectionChanged handler already sees
                // this option's DropDownIsChecked value.
                FieldOption fieldOption = new FieldOption(_eventAggregator)
                {
                    Id = option.Id,
                    DefaultValue = option.DisplayName,
                    DropDownIsChecked = iFormField.SelectedItem != null && iFormField.SelectedItem == option
                };
                Options.Add(fieldOption);
            }
            if (Options.Count > 0)
            {
                // Picks the option stored as the default, or the first one when none was; in that
                // second case no option's flag is set to true here.
                SelectedItem = Options.FirstOrDefault(x => x.DropDownIsChecked == true) ?? Options[0];
            }
            _isLoaded = false;
            // Runs once loading ends because during the adds SelectedItem could still be null,
            // making the check return early.
            CheckForDuplicateOptions();
        }


        /// <summary>
        /// Re-checks the options for duplicate values.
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

        //private method which flags options that share the same value.
        private void CheckForDuplicateOptions()
        {
            if (null == SelectedItem)
                return;
            // All flags are cleared first so an option whose duplicate was renamed or removed
            // stops showing an error.
            ResetAllOptionErrorFlags();
            if (null != this.Options && this.Options.Count > 1)
            {
                for (int i = 0; i < this.Options.Count; i++)
                {
                    for (int j = i + 1; j < this.Options.Count; j++)
                    {
                        // Each pair is compared once with case-sensitive string equality and both
                        // sides are flagged; for [Red, Blue, Red] options 0 and 2 are flagged and
                        // 1 is not.
                        if (this.Options[j].DefaultValue == this.Options[i].DefaultValue)
                        {
                            this.Options[j].IsError = true;
                            this.Options[i].IsError = true;
                        }
                    }
                }
            }
        }
    }
}
