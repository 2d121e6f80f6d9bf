/*
 * Contract for a secretary field that picks its value through a search box. SearchViewModel drives
 * the search, LaunchSearchCommand and SearchVisibility open and show it, SearchItemSelected takes
 * the chosen ClientSearchFieldOption, and Close ends the search. The owner is notified through the
 * SearchStarted and SearchUpdated delegates, and CurrentValue holds the text shown.
 */
using System.ComponentModel;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using System;
using System.Windows.Input;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// This interface is for the secratary field's search box
    /// </summary>
    public interface ISecretaryFormField : IFormField
    {
        void Close();
        void SearchItemSelected(ClientSearchFieldOption formFieldOption);

        ISearchViewModel SearchViewModel { get; }

        Visibility SearchVisibility { get; set; }

        ICommand LaunchSearchCommand { get; }
        

        bool SearchBoxActive { get; set; }      

        string CurrentValue { get; set; }

        /// <summary>
        /// Assignable delegate properties, not events: assigning one replaces the earlier handler
        /// instead of adding to it.
        /// </summary>
        EventHandler SearchStarted { get; set; }
        EventHandler<FormFieldOption> SearchUpdated { get; set; }

        /// <summary>
        /// Returns the error message for the named property, or per-property validation text for
        /// bindings.
        /// </summary>
        string this[string columnName] { get; }

        event PropertyChangedEventHandler PropertyChanged;

        TalraLio.NetCommon.TaskType? TaskType { get; set; }
    }
}
