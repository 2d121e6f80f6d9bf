/*
 * Search toolbar with a search command, a Searching flag and a healthcare toggle.
 */
using System.Windows.Input;

namespace TalraLio.Module.Tasks.ViewModel
{
    public interface ISearchToolbarViewModel
    {
        ICommand SearchCommand { get; }
        bool Searching { get; set; }
        bool IsHealthcareChecked { get; set; }
    }
}
