/*
 * Designer view model for a checkbox group. It is filled from an IFormField through SetValues, and
 * SetOtherOptionValue handles the field's "other" option.
 */
using TalraLio.Client.Forms.ViewModels;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IMultiCheckBoxGroupViewModel
    {
        void SetValues(IFormField field);
        void SetOtherOptionValue(IFormField field);

        ObservableCollection<ViewModels.DesignerTemplatesViewModel.FieldOption> Options { get; set; }
        ViewModels.DesignerTemplatesViewModel.FieldOption SelectedItem { get; set; }
    }
}
