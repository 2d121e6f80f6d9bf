using System;
using System.Collections.Generic;
using System.ComponentModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.View;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// The user being edited, with relationships saved together.
    /// </summary>
    public interface IUserViewModel : INotifyPropertyChanged
    {
        event Action UserChanged;
        event Action SearchableChanged;
        /// <summary>
        /// Loads the user for the id; searchable sets the starting Searchable value.
        /// </summary>
        void Initialise(Guid userId, bool searchable);

        /// <summary>
        /// Whether the user is searchable
        /// </summary>
        bool Searchable { get; set; }

        /// <summary>
        /// The name of the user. If there is no user for the id set then the user id is returned e.g. "{39249E4E-2A63-4D88-B02E-56F48A2E73D7}"
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The department of the user
        /// </summary>
        string DepartmentName { get; }

        /// <summary>
        /// The user type as a number.
        /// </summary>
        int UserType { get; }

        /// <summary>
        /// The id of the underlying user as provided by the provided user id
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Changes here are sent only when SaveChanges is called.
        /// </summary>
        IList<UserRelationship> Relationships { get; }

        string Timezone { get; set; }

        UserShift Shift { get; set; }

        /// <summary>
        /// Save changes to the current user and relationships to the server
        /// </summary>
        void SaveChanges();
    }
}
