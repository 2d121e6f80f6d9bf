using System.ComponentModel;
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.ViewModel
{
    /// <summary>
    /// One row of the form template settings grid: a template and whether the user has marked it
    /// for deletion (ManageFormTemplatesSettingsViewModel toggles the mark and deletes the marked
    /// rows on save).
    /// </summary>
    public class FormTemplateSettingsRow : INotifyPropertyChanged
    {
        private bool _isDeleted;

        public FormTemplateSettingsRow(FormTemplateRef formTemplate)
        {
            FormTemplate = formTemplate;
        }

        public FormTemplateRef FormTemplate { get; }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            private set
            {
                if (_isDeleted == value)
                    return;
                _isDeleted = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDeleted)));
            }
        }

        public void ToggleDeletion()
        {
            IsDeleted = !IsDeleted;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
