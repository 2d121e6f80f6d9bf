/*
 * Bindable model of one form page: its identifiers, name, order and the sections it contains, with
 * every setter raising PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;

using TalraLio.Client.Forms.Interfaces;

using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels
{
    public class FormPageViewModels : BindableBase, IFormPageViewModels
    {
        private Guid _id;
        private Guid _instanceId;
        private string _name;
        private int _order;

        public FormPageViewModels()
        {
            // PageSections starts empty so sections can be added straight away; replacing the
            // collection through the setter notifies bindings.
            PageSections = new ObservableCollection<ISectionViewModel>();
        }

        public Guid Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public Guid InstanceId
        {
            get { return _instanceId; }
            set
            {
                _instanceId = value;
                OnPropertyChanged(() => InstanceId);
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(() => Name);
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
        /// A private auto-property rather than a field backs PageSections; it behaves like a field
        /// because only the public property uses it.
        /// </summary>
        private ObservableCollection<ISectionViewModel> _pageSections { get; set; }

        public ObservableCollection<ISectionViewModel> PageSections
        {
            get { return _pageSections; }
            // There is no null check, so assigning null leaves PageSections null for every later
            // reader.
            set
            {
                _pageSections = value;
                OnPropertyChanged(() => PageSections);
            }
        }
    }
}
