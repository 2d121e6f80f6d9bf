/*
 * Paged search over users, with switches for archived users, contact info and the current user.
 * Option flags are kept as an integer data member so they serialize, and Options casts that
 * integer to and from UserSearchFlags.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search.Configuration;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class UserSearchParams : SearchParams<UserSearch>
    {
        public UserSearchParams(int page, int pageSize, ISearchPredicate<UserSearch> predicate = null) : base(page, pageSize, predicate as SearchPredicate<UserSearch>)
        {
        }

        [DataMember]
        public bool IncludeArchivedUsers { get; set; }
        [DataMember]
        public bool IncludeContactInfo { get; set; }
        [DataMember]
        public bool IncludeCurrentUser { get; set; }

        [DataMember]
        public int OptionsInt { get; set; }

        /// <summary>
        /// Unnamed bit combinations pass through the cast unchanged.
        /// </summary>
        public UserSearchFlags Options
        {
            get => (UserSearchFlags)OptionsInt;
            set => OptionsInt = (int)value;
        }
    }
}
