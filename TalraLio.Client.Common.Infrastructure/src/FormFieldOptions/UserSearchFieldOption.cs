/*
 * Describes a user as a client search option, showing surname-first names and counting two options
 * as equal when their DisplayName and ClientId match.
 */
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using System;

namespace TalraLio.Client.Common.Infrastructure.FormFieldOptions
{
    public class UserSearchFieldOption : ClientSearchFieldOption
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Department { get; set; }
        public Guid? OfficeId { get; set; }

        /// <summary>
        /// Gives "LastName, FirstName", dropping the comma when LastName is null or empty: "Ng" and
        /// "Al" give "Ng, Al", and an empty surname gives "Al".
        /// </summary>
        public override string FullName => $"{LastName}{(!string.IsNullOrEmpty(LastName) ? ", " : "")}{FirstName}";

        public string FullNameAndDisplayName => $"{FullName} ({DisplayName})";

        #region Overrides

        public override bool Equals(object obj)
        {
            var option = obj as ClientSearchFieldOption;

            if (option != null)
            {
                // Any ClientSearchFieldOption with matching DisplayName and ClientId counts as
                // equal, not only another UserSearchFieldOption.
                return DisplayName == option.DisplayName && ClientId == option.ClientId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            var clientId = 0;
            if (ClientId != null)
            {
                clientId = ClientId.GetHashCode();
            }
            // A null DisplayName falls back to the base hash and ignores ClientId.
            return DisplayName == null ? base.GetHashCode() : DisplayName.GetHashCode() + clientId;
        }

        #endregion
    }
}
