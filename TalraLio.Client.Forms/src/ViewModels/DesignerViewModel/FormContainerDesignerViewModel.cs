/*
 * Bindable group of form fields held in the Controls collection and tagged with its own id, a
 * section id and an integer type; each setter raises a change notification for its property.
 */
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    [ExcludeFromCodeCoverage]
    public class FormContainerDesignerViewModel : BindableBase, IFormContainerDesignerViewModel
    {
        private Guid _id;
        private Guid _sectionId;
        private int _type;

        public FormContainerDesignerViewModel()
        {
            // Controls starts empty so fields can be added at once; assigning a new collection
            // through the setter raises a notification so bound views pick up the new one.
            Controls = new ObservableCollection<IFormField>();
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

        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                OnPropertyChanged(() => Type);
            }
        }

        private ObservableCollection<IFormField> _controls;
        public ObservableCollection<IFormField> Controls
        {
            get { return _controls; }
            set
            {
                _controls = value;
                OnPropertyChanged(() => Controls);
            }
        }
    }
}
