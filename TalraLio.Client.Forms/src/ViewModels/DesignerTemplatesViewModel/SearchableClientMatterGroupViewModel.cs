/*
 * Backs a client/matter search field in the form designer, holding labels, mandatory flags, matter
 * visibility and data-source mode taken from a SearchProfilingFieldDesignerViewModel. SetValues
 * copies the field's first item (client) and, when present, its second item (matter) into the
 * properties with IsLoading set, so those assignments only notify bindings. Outside loading, each
 * editable setter also publishes an UpdateFieldsEvent keyed by a resource string and ID. SetValues
 * stores the field last, and the MatterIsEnable setter reads it when enabling, so a load has to
 * come before the matter item is enabled from the UI.
 */
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class SearchableClientMatterGroupViewModel : BindableBase, ISearchableClientMatterGroupViewModel
    {
        private string _clientText;
        private string _matterText;
        private bool? _clientIsChecked;
        private bool? _matterIsChecked;
        private bool? _matterIsEnable;
        private bool? _isDataSourceChecked;
        private IEventAggregator _eventAggregator;
        private bool? _isFreeTextChecked;
        /// <summary>
        /// The field last passed to SetValues; assigned after IsLoading is cleared and read only
        /// when the matter item is enabled.
        /// </summary>
        private IFormField _cachedFormField;

        public SearchableClientMatterGroupViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The matter item starts enabled until SetValues sets it from the field.
            _matterIsEnable = true;
        }

        public string ClientText
        {
            get => _clientText;
            set
            {
                // Both branches store the value and notify; only edits made while IsLoading is
                // false publish the new label under the client key.
                if (!IsLoading)
                {
                    _clientText = value;
                    OnPropertyChanged(() => ClientText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.LabelClient, value, ID, ReorderOption.None));
                }
                else
                {
                    _clientText = value;
                    OnPropertyChanged(() => ClientText);
                }
            }
        }

        public string MatterText
        {
            get => _matterText;
            set
            {
                if (!IsLoading)
                {
                    _matterText = value;
                    OnPropertyChanged(() => MatterText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.LabelMatter, value, ID, ReorderOption.None));
                }
                else
                {
                    _matterText = value;
                    OnPropertyChanged(() => MatterText);
                }
            }
        }

        public bool? IsClientMandatory
        {
            get => _clientIsChecked;
            set
            {
                if (!IsLoading)
                {
                    _clientIsChecked = value;
                    OnPropertyChanged(() => IsClientMandatory);
                    // Outside loading, value.Value requires a non-null assignment.
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.IsClientMandatory, value.Value, ID, ReorderOption.None));
                }
                else
                {
                    _clientIsChecked = value;
                    OnPropertyChanged(() => IsClientMandatory);
                }
            }
        }

        public bool? IsMatterMandatory
        {
            get => _matterIsChecked;
            set
            {
                if (!IsLoading)
                {
                    _matterIsChecked = value;
                    OnPropertyChanged(() => IsMatterMandatory);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.IsMatterMandatory, value.Value, ID, ReorderOption.None));
                }
                else
                {
                    _matterIsChecked = value;
                    OnPropertyChanged(() => IsMatterMandatory);
                }
            }
        }

        public bool? MatterIsEnable
        {
            get => _matterIsEnable;
            set
            {
                // Disabling is always accepted. Enabling first publishes a ValidateFieldsEvent and
                // only then checks the cached field's matter item.
                if (!IsLoading)
                {
                    if (value.Value == true)
                    {
                        _eventAggregator.GetEvent<ValidateFieldsEvent>().Publish(new ValidateFieldsEventArgs(Resources.MatterIsEnable, value.Value, ID));
                    }
                    // Visible is read after the validation event is published; e.g. setting true
                    // while ItemFields[1].Visible is false stores nothing, raises no notification
                    // and publishes no update, so the old value stays.
                    if (value.Value == false || (value.Value == true && ((SearchProfilingFieldDesignerViewModel)_cachedFormField).ItemFields[1].Visible == true))
                    {
                        _matterIsEnable = value;
                        OnPropertyChanged(() => MatterIsEnable);
                        _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.MatterIsEnable, value.Value, ID, ReorderOption.None));
                    }
                }
                else
                {
                    _matterIsEnable = value;
                    OnPropertyChanged(() => MatterIsEnable);
                }
            }
        }

        public bool? IsDataSourceChecked
        {
            get => _isDataSourceChecked;
            set
            {
                if (!IsLoading)
                {
                    _isDataSourceChecked = value;
                    OnPropertyChanged(() => IsDataSourceChecked);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.DataSourceChecked, value.Value, ID, ReorderOption.None));
                }
                else
                {
                    _isDataSourceChecked = value;
                    OnPropertyChanged(() => IsDataSourceChecked);
                }
            }
        }

        /// <summary>
        /// Never published; in this class it is set only by SetValues, as the inverse of
        /// IsDataSourceChecked.
        /// </summary>
        public bool? IsFreeTextChecked
        {
            get => _isFreeTextChecked;
            set
            {
                _isFreeTextChecked = value;
                OnPropertyChanged(() => IsFreeTextChecked);
            }
        }
        public Guid ID { get; set; }

        /// <summary>
        /// True while SetValues runs; it is public, so callers can also switch publishing off.
        /// </summary>
        public bool IsLoading { get; set; }

        /// <summary>
        /// Expects a SearchProfilingFieldDesignerViewModel with at least one item: item 0 supplies
        /// the client label, the required flag and the data-source flag, and item 1, if present,
        /// supplies the matter label, visibility and required flag. With a single item the matter
        /// properties keep their previous values.
        /// </summary>
        public void SetValues(IFormField field)
        {
            IsLoading = true;

            ID = field.Id;
            ClientText = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[0].FieldName;
            IsClientMandatory = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[0].IsRequired;
            if (((SearchProfilingFieldDesignerViewModel)field).ItemFields.Count > 1)
            {
                MatterText = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[1].FieldName;
                MatterIsEnable = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[1].Visible;
                IsMatterMandatory = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[1].IsRequired;
            }
            IsDataSourceChecked = ((SearchProfilingFieldDesignerViewModel)field).ItemFields[0].IsSearchButtonVisible;
            // Free text is the inverse of data source and stays null when data source is null;
            // e.g. IsSearchButtonVisible false gives IsFreeTextChecked true.
            IsFreeTextChecked = IsDataSourceChecked == null ? (bool?)null : !IsDataSourceChecked;

            IsLoading = false;
            // Cached after loading ends; during the load MatterIsEnable took the loading branch
            // and did not read it.
            _cachedFormField = field;
        }
    }
}
