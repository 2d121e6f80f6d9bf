/*
 * Bindable page of a form with id, instance id, name, order and its own observable list of
 * sections; every setter raises a change notification for its property.
 */
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    [ExcludeFromCodeCoverage]
    public class FormPageDesignerViewModel : BindableBase, IFormPageDesignerViewModel
    {
        private Guid _id;
        private Guid _instanceId;
        private string _name;
        private int _order;
        /// <summary>
        /// Backing store for PageSections; every read and write in this class goes through that
        /// property, which adds the notification.
        /// </summary>
        private ObservableCollection<SectionDesignerViewModel> _pageSections { get; set; }

        public FormPageDesignerViewModel()
        {
            // Set through the property so the page starts with an empty section list; the
            // notification raised here has no listeners yet, as nothing can subscribe before
            // construction ends.
            PageSections = new ObservableCollection<SectionDesignerViewModel>();
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public Guid InstanceId
        {
            get
            {
                return _instanceId;
            }
            set
            {
                _instanceId = value;
                OnPropertyChanged(() => InstanceId);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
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

        public ObservableCollection<SectionDesignerViewModel> PageSections
        {
            get { return _pageSections; }
            set
            {
                _pageSections = value;
                OnPropertyChanged(() => PageSections);
            }
        }
    }
}
