/*
 * Bindable model of one form section, holding its display settings, its visibility condition data
 * and the ordered collection of fields it contains. A new section starts with an empty field
 * collection and the default section type. Adding appends to that collection and removing deletes
 * from it directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels
{
    public partial class SectionViewModel : BindableBase, ISectionViewModel
    {
        private string _name;
        
        private string _visibilityCondition;
        private ObservableCollection<IFormField> _formFields;
        private bool _isReadOnly;

        private bool _isConditionalSection;
        private int _order;

        private bool _isEmpahasisSection;

        public SectionViewModel()
        {
            FormFields = new ObservableCollection<IFormField>();
            Type = SectionType.Default;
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

        public string VisibilityCondition
        {
            get { return _visibilityCondition; }
            set
            {
                // Unlike the other setters, this one raises a notification only when the value
                // actually changes.
                if (_visibilityCondition != value)
                {
                    _visibilityCondition = value;
                    OnPropertyChanged(() => VisibilityCondition);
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

        /// <summary>
        /// Plain auto-properties, so changes here raise no notification for bindings.
        /// </summary>
        public string VisibilityConditionField { get; set; }

        public string[] VisibilityConditionFieldValues { get; set; }

        /// <summary>
        /// The value is only stored and announced; the section does not reorder anything itself.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged(() => Order);
            }

        }

        public ObservableCollection<IFormField> FormFields
        {
            get { return _formFields; }
            // Replacing the collection notifies bindings, while changes inside the new collection
            // are reported by the collection itself.
            set
            {
                _formFields = value;
                OnPropertyChanged(() => FormFields);
            }
        }

        /// <summary>
        /// Ignores action and isReordering and always appends and returns true, so the same field
        /// can be added twice.
        /// </summary>
        public bool AddFormFields(IFormField field, string action, bool isReordering = false)
        {
            FormFields.Add(field);
            return true;
        }

        /// <summary>
        /// Ignores both flags and removes only the first matching occurrence; it returns true even
        /// when the field was not in the collection.
        /// </summary>
        public bool RemoveFormFields(IFormField field, bool isRequired = true,
            bool suppressVisibilityConditionCheck = false)
        {
            FormFields.Remove(field);
            return true;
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

        public SectionType Type { get; set; }
    }
}
