/*
 * Contract for the pebble window's view model: visibility, always-on-top, login and author state,
 * a task service, the last task title, drop handlers for URL details, file paths or Outlook drop
 * arguments, and saving window settings.
 */
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using System.Collections.Generic;
using System.Windows;

namespace TalraLio.Now.Module.Pebble.Interfaces
{
    public interface IPebbleWindowViewModel
    {
        Visibility CurrentPebbleVisibility { get; set; }

        void Initialise();

        bool IsAlwaysOnTop { get; set; }

        bool IsLoggedIn { get; set; }

        bool IsAuthorMode { get; set; }

        ITaskService TaskService { get; }

        string LastTaskTitle { get; set; }

        void DropFiles(List<UrlDropDetails> urls);

        void DropFiles(List<string> filePaths);

        void DropFilesContents(IOutlookDropArgs outlookDropArgs);

        void SaveWindowSettings();
    }
}
