/*
 * Fixed sample search results: seven UserSearchFieldOption entries built in the constructor and
 * exposed through Users, with HasRecords reporting whether the list is non-empty. Every entry has
 * the same SearchTerm and Email values. In some entries the term begins the display name, and in
 * one it appears after the space.
 */
using System.Collections.ObjectModel;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Common.UI.UserSearch.DesignModel
{
    public class UserSearchDesignData
    {
        private ObservableCollection<UserSearchFieldOption> _authorModel;

        public UserSearchDesignData()
        {
            // Only the first entry has a different Department; the second puts the search term at
            // the start of its last name rather than its first name; entries three to seven are
            // identical.
            _authorModel = new ObservableCollection<UserSearchFieldOption>
            {
                new UserSearchFieldOption()
                {
                    Department = "Oakfield Trading",
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Jordan",
                    LastName = "Samford-Whitley",
                    DisplayName = "Jordan Samford-Whitley",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
                new UserSearchFieldOption()
                {
                    Department = "QRT -- Commercial",         
                    SearchTerm = "Sam",
                    FirstName = "Sam",
                    LastName = "Porter",
                    DisplayName = "Sam Porter",
                    Email = "Sam.Porter@company.example"
                },
            };
        }

        /// <summary>
        /// Returns the live collection, so edits made through it change what HasRecords reports.
        /// </summary>
        public ObservableCollection<UserSearchFieldOption> Users
        {
            get { return _authorModel; }
        }

        public bool HasRecords
        {
            // As built, the collection holds seven entries, so this stays true unless a caller
            // empties it through Users.
            get { return _authorModel != null && _authorModel.Count > 0; }
        }
    }
}
