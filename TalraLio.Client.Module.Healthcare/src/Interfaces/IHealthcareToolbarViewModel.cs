using System.Windows.Input;

namespace TalraLio.Client.Module.Healthcare.Interfaces
{
    /// <summary>
    /// The toolbar's healthcare toggle.
    /// </summary>
    public interface IHealthcareToolbarViewModel
    {
        bool IsHealthcareChecked { get; set; }

        ICommand ToggleHealthcareCommand { get; }
    }
}
