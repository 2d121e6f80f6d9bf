/*
 * Contract for the task prompt. It gets its input as Prism NavigationParameters through
 * OnNavigatedTo and lists task rows with shared workflow, priority and worktype choices. It also
 * offers an author search for on-behalf-of imports, a date picker with calendar commands and a
 * submit command.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public interface IPromptViewModel : ICloseable
    {
        /// <summary>
        /// When true, AuthorSelected reports whether an author has been picked in UserSearch.
        /// </summary>
        bool IsOnBehalfOf { get; }
        bool AllowTaskSelection { get; }
        bool AuthorSelected { get; }
        bool CanEditTasks { get; }
        string DescriptionText { get; }
        string SubmitText { get; }
        ICommand SubmitCommand { get; }
        /// <summary>
        /// SyncWithPromptHandler fills NavigationParameters of this type with the task list, the
        /// on-behalf-of flag and the submit callback.
        /// </summary>
        void OnNavigatedTo(NavigationParameters parameters);
        ObservableCollection<IPortableTaskViewModel> PortableTasks { get; }
        IUserFormField UserSearch { get; }
        /// <summary>
        /// SelectAll is settable, so it can both show and change the rows' Import flags.
        /// </summary>
        bool SelectAll { get; set; }
        ObservableCollection<IWorkflowViewModel> Workflows { get; }
        ObservableCollection<IPriorityViewModel> Priorities { get; }
        ObservableCollection<IWorkTypeViewModel> Worktypes { get; }
        event PropertyChangedEventHandler PropertyChanged;
        ICommand OpenCalendarCommand { get; }
        ICommand OpenCalendarButtonCommand { get; }
        ICommand CalendarClosedCommand { get;}
        IDatePickerViewModel DatePicker { get; }
        IInteractionRequest NotificationRequest { get; }
    }
}
