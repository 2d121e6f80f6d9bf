/*
 * Right toolbar state: alert and works-for visibility, an alert command with a count string, and a
 * relationship editor.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskGridToolbarRightViewModel
    {

        bool AlertsVisible { get; }
        bool WorksForVisible { get; }
        ICommand AlertCommand { get; }
        string AlertsCount { get; }
        IUserRelationshipEditorViewModel UserRelationshipEditor { get; }
    }
}
