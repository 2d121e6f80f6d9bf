/*
 * Folder retention settings, counted in days for two folders and in hours for one, with MaxDays,
 * MaxHours and a message flag.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IFoldersSettingsViewModel : ISettingsContentViewModel
    {
        int DaysInWip { get; set; }
        int DaysInCompleted { get; set; }
        int HoursInSecretaries { get; set; }

        bool ShowFolderRetentionInformationMessage { get; }
        int MaxDays { get; }
        int MaxHours { get; }
    }
}
