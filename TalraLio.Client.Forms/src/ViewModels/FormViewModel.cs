/*
 * Top-level form view model holding a form's sections, error state and read-only flag. Once the
 * sections are filled, InitialisePropertyEvents subscribes to each field's SetPropertyValue and
 * GetPropertyValue events and forwards them to this form's own events, adding the field's source
 * id, its parent's value and its save-recent flag on the way out.
 */
using System;
using System.Collections.ObjectModel;

using Microsoft.Practices.Prism.Mvvm;

using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class FormViewModel : BindableBase, IFormViewModel
    {
        public FormViewModel(Guid formId, Guid instanceId)
        {
            Id = formId;
            InstanceId = instanceId;
            // Sections start empty and must be added before InitialisePropertyEvents runs, or
            // their fields are never wired.
            _sectionViewModels = new ObservableCollection<ISectionViewModel>();
        }

        public Guid Id { get; private set; }

        private ObservableCollection<ISectionViewModel> _sectionViewModels;
        public ObservableCollection<ISectionViewModel> SectionViewModels
        {
            get
            {
                return _sectionViewModels;
            }
            set
            {
                _sectionViewModels = value;
                OnPropertyChanged(() => SectionViewModels);
            }
        }

        public Guid InstanceId { get; private set; }

        private bool _isError;
        /// <inheritdoc />
        public bool IsError
        {
            get
            {
                return _isError;
            }
            set
            {
                _isError = value;
                OnPropertyChanged(() => IsError);
            }
        }

        private bool _isVersionInCompatibleError;
        /// <inheritdoc />
        public bool IsVersionInCompatibleError
        {
            get
            {
                return _isVersionInCompatibleError;
            }
            set
            {
                _isVersionInCompatibleError = value;
                OnPropertyChanged(() => IsVersionInCompatibleError);
            }
        }

        /// <inheritdoc />
        public string ErrorMessage { get; set; }

        /// <inheritdoc />
        public string ServiceProviderId { get; set; }

        /// <inheritdoc />
        public bool IsReadOnly { get; set; }

        public event SetValueDelegate SetPropertyValue;

        public event GetValueDelegate GetPropertyValue;

        /// <summary>
        /// Wires only the fields present at the time of the call, so fields added later are not
        /// hooked; calling it twice subscribes each handler twice, and every event is then
        /// forwarded twice.
        /// </summary>
        public void InitialisePropertyEvents()
        {
            foreach (ISectionViewModel section in _sectionViewModels)
            {
                foreach (IFormField field in (section.FormFields))
                {
                    // Null entries in a section's FormFields are skipped.
                    if (field != null)
                    {
                        field.SetPropertyValue += OnSetPropertyValue;
                        field.GetPropertyValue += OnGetPropertyValue;
                    }
                }
            }
        }

        private void OnSetPropertyValue(IFormField field, string name, string value)
        {
            // With no subscriber, the change is dropped without notice.
            if (SetPropertyValue != null)
            {
                Guid sourceId = Guid.Empty;
                string parentControlValue = string.Empty;
                // Guid.Empty and an empty string are sent when the field has no source id or no
                // parent field.
                if (field.SourceId != null)
                {
                    sourceId = (Guid)field.SourceId;
                }

                if (field.ParentField != null)
                {
                    parentControlValue = field.ParentField.CustomProfilingFieldValue;
                }
                // The field object itself is not passed on; only the name, value, source id,
                // parent value and SaveRecentValue reach the form's subscribers.
                SetPropertyValue.Invoke(name, value, sourceId, parentControlValue, field.SaveRecentValue);
            }
        }

        private string OnGetPropertyValue(string name)
        {
            // With no subscriber, every read returns an empty string rather than null.
            if (GetPropertyValue != null)
            {
                return GetPropertyValue.Invoke(name);
            }
            return string.Empty;
        }
    }
}
