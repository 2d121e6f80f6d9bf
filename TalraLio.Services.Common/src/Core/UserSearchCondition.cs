using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// Search filters for users; the sort list is ordered with the first entry most important.
    /// </summary>
    [DataContract]
    public class UserSearchCondition : SearchCondition
    {
        ///<summary>
        ///filter on this user type
        ///</summary>
        [DataMember]
        public Int32 UserType { get; set; }

        /// <summary>
        /// A collection of column sort actions the first item being most important.
        /// </summary>
        [DataMember]
        public IList<ColumnSortDetails> SortColumns { get; set; }

        /// <summary>
        /// A collection of userIds to include.
        /// </summary>
        [DataMember]
        public ICollection<Guid> IncludedUserIds { get; set; }

        /// <summary>
        /// A collection of userIds to exclude.
        /// </summary>
        [DataMember]
        public ICollection<Guid> ExcludedUserIds { get; set; }

        /// <summary>
        /// Exclude disabled users?
        /// </summary>
        [DataMember]
        public bool ExcludeDisabledUsers { get; set; }

        ///<summary>
        ///Include external users?
        ///</summary>
        [DataMember]
        public bool ExcludeExternalUsers { get; set; }
    }
}
