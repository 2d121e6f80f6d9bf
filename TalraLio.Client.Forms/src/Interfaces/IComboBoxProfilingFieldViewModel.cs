/*
 * Contract for a combobox profiling view model: an options list, a selected item, and population
 * from a form field.
 */
using System.Collections.ObjectModel;
using TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IComboBoxProfilingFieldViewModel
    {
        void SetValues(IFormField field);

        ObservableCollection<FieldOption> Options { get; set; }
        FieldOption SelectedItem { get; set; }

    }
}
