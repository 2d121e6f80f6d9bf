/*
 * Contract for a user field that picks its value through a search box. SearchViewModel drives the
 * search, and SearchItemSelected takes the chosen ClientSearchFieldOption. Enter and lost-focus
 * commands let typed text be handled. The owner is notified through the SearchStarted,
 * SearchUpdated and ResetOtherFields delegates, and CurrentValue holds the text shown.
 */
using System.ComponentModel;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using System;
using System.Windows.Input;
using System.Windows;



namespace TalraLio.Client.Forms.Interfaces
{
    public interface IUserFormField : IFormField
    {
        void Close();
        void SearchItemSelected(ClientSearchFieldOption formFieldOption);

        ISearchViewModel SearchViewModel { get; }

        Visibility SearchVisibility { get; set; }

        ICommand LaunchSearchCommand { get; }
        ICommand EnterCommand { get; }
        ICommand LostFocusCommand { get; }

        bool SearchBoxActive { get; set; }

        //
        // Summary:
        //     Gets the error message for the property with the given name.
        string this[string columnName] { get; }

        event PropertyChangedEventHandler PropertyChanged;

        string CurrentValue { get; set; }

        EventHandler SearchStarted { get; set; }
        /// <summary>
        /// Unlike the secretary field, this adds a ResetOtherFields delegate aimed at fields that
        /// depend on the user.
        /// </summary>
        EventHandler ResetOtherFields { get; set; }
        EventHandler<FormFieldOption> SearchUpdated { get; set; }

        TalraLio.NetCommon.TaskType? TaskType { get; set; }
    }
}
