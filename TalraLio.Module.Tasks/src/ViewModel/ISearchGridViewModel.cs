/*
 * Search grid view model with a settable current address and handlers that open, preview or unlock
 * a task from request event args.
 */
using System.ComponentModel;

namespace TalraLio.Module.Tasks.ViewModel
{
    public interface ISearchGridViewModel: INotifyPropertyChanged
    {
        string CurrentAddress { get; set; }
        void OpenTask(OpenTaskRequestedEventArgs openTaskRequestedEventArgs);
        void PreviewTask(PreviewTaskRequestedEventArgs previewTaskRequestedEventArgs);
        void UnlockTask(UnlockTaskRequestedEventArgs unlockTaskRequestedEventArgs);
    }
}
