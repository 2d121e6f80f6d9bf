/*
 * Bindable container for one group of form controls: its id, section id, a numeric type and its
 * list of form fields, with every setter raising PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;

using Microsoft.Practices.Prism.Mvvm;

using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class FormContainerViewModel : BindableBase, IFormContainerViewModel
    {
        #region Public Properties

        public FormContainerViewModel()
        {
            // Controls starts as an empty collection so fields can be added without a null check;
            // replacing it through the setter notifies bindings of the new collection.
            Controls = new ObservableCollection<IFormField>();
        }

        private Guid _id;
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

        private Guid _sectionId;
        public Guid SectionId
        {
            get
            {
                return _sectionId;
            }
            set
            {
                _sectionId = value;
                OnPropertyChanged(() => SectionId);
            }
        }

        private int _type;
        public int Type
        {
            get
            {
                return _type;
            }
            // Like every setter here, this has no equality check, so assigning the same value
            // still raises PropertyChanged.
            set
            {
                _type = value;
                OnPropertyChanged(() => Type);
            }
        }

        private ObservableCollection<IFormField> _controls;
        public ObservableCollection<IFormField> Controls
        {
            get
            {
                return _controls;
            }
            set
            {
                _controls = value;
                OnPropertyChanged(() => Controls);
            }
        }
        #endregion
    }
}
